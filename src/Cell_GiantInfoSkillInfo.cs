/*
 * Shows one giant upgrade slot. setGiantSkill picks the icon atlas, icon sprite, cover sprite and
 * starting level for the given type from the Giant, stores the Giant and that level, then calls
 * UpdateGiantSkill. UpdateGiantSkill rereads the current level from the stored Giant by SkillType
 * and rewrites the label, so it can be called again later to refresh, but only after setGiantSkill
 * has stored a Giant. OriginSkillLevel keeps the level read at setup, which later refreshes do not
 * change.
 */
using UnityEngine;

public class Cell_GiantInfoSkillInfo : Common_Init
{
	/**
	 * @brief 자이언트 스킬 타입
	 */
	public enum ENUM_GIANTSKILL_TYPE
	{
		PASSIVE = 0, 	//< 패시브
		SKILL, 		//< 스킬
		SUMMON_TIME, 	//< 소환 시간
		SUMMON_GAUGE,	//< 소환 게이지 감소
		BATTLE_POINT	//< 투쟁점
	};

	/// <summary>
	/// These two are assigned to SkillCoverSprite.spriteName, not to an atlas: PASSIVE and SKILL
	/// get the first, and the other three types get the second.
	/// </summary>
	private static string SkillCoverAtlasName = "titan_skill_cover2";
	private static string ActionCoverAtlasName = "titan_skill_cover1";

	private static string SkillAtlasName = "UI_GiantInfoPopup_Atlas";

	public UISprite SkillIconSprite;
	public UISprite SkillCoverSprite;

    public UIButton Button;

	public UILabel SkillUpgradeLabel;

	public UISprite NewIcon;

	// 자이언트 스킬 타입
	public ENUM_GIANTSKILL_TYPE SkillType { get; set;}

	private Giant _UserGiant;
	private int _OriginSkillLevel;

	public int OriginSkillLevel
	{
		get{ return _OriginSkillLevel;}
	}

	// 초기화
	public void setGiantSkill( Giant UserGiant, ENUM_GIANTSKILL_TYPE Type )
	{
		SkillType = Type;
		
		// The new marker shows only when the giant is enabled and GiantNewIcon.IsResult reports
		// true for this type.
		NewIcon.cachedGameObject.SetActive( UserGiant.IsEnableGiant && GiantNewIcon.IsResult(UserGiant, Type) );

		string atlasName = null;
		string skillAtlas1 = null;
		string skillAtlas2 = null;
		string imageName = null;
		int level = 0;

		_UserGiant = UserGiant;

		switch(Type)
		{
			case ENUM_GIANTSKILL_TYPE.PASSIVE :
			{
				// Reads the first passive entry, so an empty mPassiveList throws here.
				skillAtlas1 = UserGiant.UserCreature.mPassiveList[0].SkillAtlas;
				skillAtlas2 = UserGiant.UserCreature.mPassiveList[0].SkillAtlas;
				atlasName = SkillCoverAtlasName;
				imageName = UserGiant.UserCreature.mPassiveList[0].Image;
				level = UserGiant.GiantPassiveLevel;
				break;
			}
			case ENUM_GIANTSKILL_TYPE.SKILL :
			{
				skillAtlas1 = UserGiant.UserCreature.mSkill1.SkillAtlas;
				skillAtlas2 = UserGiant.UserCreature.mSkill1.SkillAtlas;
				atlasName = SkillCoverAtlasName;
				imageName = UserGiant.UserCreature.mSkill1.Image;
				level = UserGiant.GiantSkillLevel;
				break;
			}
			case ENUM_GIANTSKILL_TYPE.SUMMON_TIME :
			{
				// The three non-creature types take fixed sprites from the popup atlas instead of
				// the creature's skill data.
				skillAtlas1 = SkillAtlasName;
				skillAtlas2 = SkillAtlasName;
				atlasName = ActionCoverAtlasName;
				imageName = "titan_skill2";
				level = UserGiant.UserGiantSummonTimeLevel;
				break;
			}
			case ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE :
			{
				skillAtlas1 = SkillAtlasName;
				skillAtlas2 = SkillAtlasName;
				atlasName = ActionCoverAtlasName;
				imageName = "titan_skill3";
				level = UserGiant.UserGiantGaugeLevel;
				break;
			}
			case ENUM_GIANTSKILL_TYPE.BATTLE_POINT :
			{
				skillAtlas1 = SkillAtlasName;
				skillAtlas2 = SkillAtlasName;
				atlasName = ActionCoverAtlasName;
				imageName = "titan_skill1";
				level = UserGiant.UserGiantBattlePointLevel;
				break;
			}
		}
		
		_OriginSkillLevel = level;

		// Every case passes the same name for both atlas arguments.
		SkillIconSprite.atlas = AssetBundleManager.Instance.getBundleObjectForGameObject<UIAtlas>(skillAtlas1, skillAtlas2, true);
		SkillIconSprite.spriteName = imageName;

        // The button's normal sprite is set to the icon name so it shows the same image.
        Button.normalSprite = imageName;

		SkillCoverSprite.spriteName = atlasName;

		UpdateGiantSkill();
	}

	// 자이언트 스킬 업데이트
	public void UpdateGiantSkill()
	{
		int level = 0;

		switch(SkillType)
		{
			case ENUM_GIANTSKILL_TYPE.PASSIVE:
			{
				level = _UserGiant.GiantPassiveLevel;
				break;
			}
			case ENUM_GIANTSKILL_TYPE.SKILL:
			{
				level = _UserGiant.GiantSkillLevel;
				break;
			}
			case ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
			{
				level = _UserGiant.UserGiantSummonTimeLevel;
				break;
			}
			case ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
			{
				level = _UserGiant.UserGiantGaugeLevel;
				break;
			}
			case ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
			{
				level = _UserGiant.UserGiantBattlePointLevel;
				break;
			}
		}
		
        // Writes the localized "Upgrade" text, a space, then the level: with text T and level 3
        // the label reads "T 3". A SkillType matching no case leaves the level at 0.
        SkillUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), level).ToString();
    }
}
