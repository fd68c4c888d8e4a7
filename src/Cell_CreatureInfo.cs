/*
 * Drives a creature list cell. Assigning UserCreature fills in the experience bar, level, upgrade
 * badge, lock icon and alert icons. It then assigns TeamType to itself, so the TeamType setter
 * recomputes the team badge for the new creature. That setter picks which party to show.
 * setCreatureJoin switches the CreatureJoin sprite and loads its atlas: a per-language atlas for
 * the BEYOND and fallback icons, and a shared atlas for the three numbered PVE teams. IsJoinCover
 * hides the badge when false, and setPreventCreature toggles a separate marker that onInit starts
 * hidden.
 */
using UnityEngine;

public class Cell_CreatureInfo : Cell_CreatureNameAndType
{
	public UILabel CreatureLevelLabel;
	public UILabel CreatureUpgrade;
	public UISprite CreatureLock;
	public UISprite CreatureExp;
	public UISprite CreatureJoin;
	public UISprite CreatureUpgradeBg;
	public UISprite NewIcon;
	public UISprite CreaturePreventIcon;
	public UISprite CreatureNewIcon;

	[HideInInspector]
	public bool IsCreatureAlert;

	[HideInInspector]
	public bool IsJoinCover = true;

	/// <summary>
	/// Filled with GameManager's GameLanguage; the result serves as both the bundle path and the
	/// asset name of the language-specific join atlas.
	/// </summary>
	private static string TeamLangAtlas = "UI_Creature_Join_{0}_Atlas";

	private static string TeamAtlas = "UI_Creature_Join_Atlas";

	private static string Team1JoinString = "icon_1team";
	private static string Team2JoinString = "icon_2team";
	private static string Team3JoinString = "icon_3team";
	private static string ChowallJoinString = "icon_chowall";
	private static string JoinString = "icon_join";

	private static string DisableString = "icon_off";

	/// <summary>
	/// Reflects whatever the TeamType setter or setCreatureJoin last did to the badge.
	/// </summary>
	public bool IsJoin {
		get {
			return CreatureJoin.cachedGameObject.activeSelf;
		}
	}

	public override ENUM_TEAM_TYPE TeamType {
		get {
			return base.TeamType;
		}
		set {
			base.TeamType = value;
			if(CreatureJoin != null && UserCreature != null)
			{
				if(IsJoinCover)
				{
					switch(TeamType)
					{
					// Any PVE tab shows the creature's first PVE party in the order 1, 2, 3,
					// whichever PVE tab is selected. For example, a creature in PVE_2 and PVE_3
					// gets the team 2 icon. A creature in none of them falls back to BEYOND
					// membership.
					case ENUM_TEAM_TYPE.PVE_1:
					case ENUM_TEAM_TYPE.PVE_2:
					case ENUM_TEAM_TYPE.PVE_3:

						var bufTeamType = ENUM_TEAM_TYPE.PVE_1;
						bool isFind = false;
						if(UserCreature.IsParty(ENUM_TEAM_TYPE.PVE_1))
						{
							isFind = true;
							bufTeamType = ENUM_TEAM_TYPE.PVE_1;
						}
						else if(UserCreature.IsParty(ENUM_TEAM_TYPE.PVE_2))
						{
							isFind = true;
							bufTeamType = ENUM_TEAM_TYPE.PVE_2;
						}
						else if(UserCreature.IsParty(ENUM_TEAM_TYPE.PVE_3))
						{
							isFind = true;
							bufTeamType = ENUM_TEAM_TYPE.PVE_3;
						}
						
						if(isFind == true)
							setCreatureJoin(isFind,bufTeamType);
						else
						{
							if(UserCreature.IsParty(ENUM_TEAM_TYPE.BEYOND))
								setCreatureJoin(true,ENUM_TEAM_TYPE.BEYOND);
							else
								setCreatureJoin(false,TeamType);
						}
						break;
					default:

						// Outside the PVE tabs the selected team wins; BEYOND is the fallback only
						// when it is not itself the selected team, since that case was just
						// checked.
						if(UserCreature.IsParty(TeamType))
							setCreatureJoin(true,TeamType);
						else
						{
							if(TeamType != ENUM_TEAM_TYPE.BEYOND && UserCreature.IsParty(ENUM_TEAM_TYPE.BEYOND))
								setCreatureJoin(true,ENUM_TEAM_TYPE.BEYOND);
							else
								setCreatureJoin(false,TeamType);
						}

						break;
					}
				}
				else
				{
					CreatureJoin.cachedGameObject.SetActive(false);
				}
			}
		}
	}
	
	
	/// <summary>
	/// When data is false, langAtlas stays false, so the shared atlas is still assigned to the
	/// hidden sprite. The TeamType parameter shadows the property inside this method.
	/// </summary>
	void setCreatureJoin(bool data ,ENUM_TEAM_TYPE TeamType)
	{
		CreatureJoin.cachedGameObject.SetActive(data);
		
		bool langAtlas = false;
		if(data)
		{
			switch(TeamType)
			{
			case ENUM_TEAM_TYPE.PVE_1:
				CreatureJoin.spriteName = Team1JoinString;
				break;
			case ENUM_TEAM_TYPE.PVE_2:
				CreatureJoin.spriteName = Team2JoinString;
				break;
			case ENUM_TEAM_TYPE.PVE_3:
				CreatureJoin.spriteName = Team3JoinString;
				break;
			case ENUM_TEAM_TYPE.BEYOND:
				langAtlas = true;
				CreatureJoin.spriteName = ChowallJoinString;
				break;
			default:
				langAtlas = true;
				CreatureJoin.spriteName = JoinString;
				break;
			}
		}
		
		if(langAtlas)
		{
			// The same formatted name is passed as both the bundle and the object to load.
			var bundlePath = CommonNew.StrBuilder.AppendFormat(TeamLangAtlas,SingleInstance<GameManager>.Instance.GameLanguage).ToString();
			
			CreatureJoin.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundlePath,bundlePath);
			
		}
		else
		{
			CreatureJoin.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(TeamAtlas,TeamAtlas);
		}
	}
	
	protected override void onInit ()
	{
		base.onInit ();
		GradeScale = 0.75f;
		
		ActiveButton(true);
		
		setPreventCreature(false);
	}
	
	public override Ability UserCreature {
		get {
			return base.UserCreature;
		}
		set {
			base.UserCreature = value;
			if(UserCreature != null)
			{
				// Both values are cast to float so the ratio is not truncated by integer division;
				// 30 of 120 exp fills a quarter of the bar.
				CreatureExp.fillAmount = (float)UserCreature.mLevel.NowExp / (float)UserCreature.mLevel.MaxExp;
				
				SingleInstance<GameManager>.Instance.setCreatureLevelLabel(CreatureLevelLabel,UserCreature);
				
				if(UserCreature.CharUpgrade > 0)
				{
					CreatureUpgradeBg.cachedGameObject.SetActive(true);
					CreatureUpgrade.text = CommonNew.StrBuilder.AppendFormat("{0} {1}",SingleInstance<StringManager>.Instance.getString("Upgrade"),UserCreature.CharUpgrade).ToString();
				}
				else
				{
					CreatureUpgradeBg.cachedGameObject.SetActive(false);
				}
				
				CreatureLock.cachedGameObject.SetActive(UserCreature.IsLock);
				
				// Self-assignment re-runs the TeamType setter so the badge matches this creature;
				// it must come after base.UserCreature is set, because the setter reads
				// UserCreature.
				TeamType = TeamType;
				
				if(NewIcon != null)
				{
					// Shown only with IsCreatureAlert and either a REBIRTH result, or
					// IsEnableInfoNewIcon together with a higher accessory, armor or weapon
					// result.
					NewIcon.cachedGameObject.SetActive(IsCreatureAlert && 
					                                   (CreatureInfoNewIcon.IsResult(UserCreature,CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.REBIRTH) || 
					                                    (UserCreature.IsEnableInfoNewIcon && 
					                                     (CreatureInfoNewIcon.IsResult(UserCreature,CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_ACC_HIGHER) || 
					                                      CreatureInfoNewIcon.IsResult(UserCreature,CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_ARMOR_HIGHER) ||
					                                      CreatureInfoNewIcon.IsResult(UserCreature,CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_WEAPON_HIGHER) ) ) ) );
				}
					

				if(CreatureNewIcon != null)
				{
					// Find returns 0 when no entry matches, so the icon shows only when this
					// creature's CharNo is in NewBookList and is greater than zero.
					CreatureNewIcon.cachedGameObject.SetActive(IsCreatureAlert && 
					                                           MonoSingleInstance<AccountManager>.Instance.Player.NewBookList.Find(delegate(int target) {
						return target == UserCreature.mInfo.CharNo;
					}) > 0);
				}
			}
		}
	}
	
	public void setPreventCreature(bool data)
	{
		if(CreaturePreventIcon != null)
		{
			CreaturePreventIcon.cachedGameObject.SetActive(data);
		}
	}
}
