using UnityEngine;

/// <summary>
/// 로비/결과 화면의 크리처 스파인과 이름/레벨 표시
/// UserCreature 를 넣으면 스파인과 글자를 바꾼다
/// </summary>
public class CreatureSpineInfo : Common_Cached
{
	public enum ENUM_CREATURE_VIEW
	{
		LEFT,
		RIGHT,
	}

	public SkeletonAnimation CreatureSpine;
	public UILabel CreatureNameLabel;
	public UILabel CreatureLevelLabel;
	public GameObject CreatureInfosObj;
	public GameObject CreatureBottomObj;

	private Ability userCreature;
	private ENUM_CREATURE_VIEW creatureView = ENUM_CREATURE_VIEW.LEFT;

	public Ability UserCreature
	{
		get { return userCreature; }
		set
		{
			userCreature = value;
			if (value == null)
				return;
			if (CreatureSpine != null)
			{
				SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(CreatureSpine, value);
				if (CreatureSpine.state != null)
					CreatureSpine.state.SetAnimation(0, "idle", true);
				CreatureView = creatureView;
			}
			if (CreatureNameLabel != null)
				CreatureNameLabel.text = value.mInfo.CharName;
			if (CreatureLevelLabel != null)
				CreatureLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv.{0}", value.mLevel.NowLevel).ToString();
			if (CreatureInfosObj != null)
				CreatureInfosObj.SetActive(true);
		}
	}

	/// <summary>
	/// 바라보는 방향 (스파인 좌우 반전)
	/// </summary>
	public ENUM_CREATURE_VIEW CreatureView
	{
		get { return creatureView; }
		set
		{
			creatureView = value;
			if (CreatureSpine == null)
				return;
			Vector3 scale = CreatureSpine.cachedTransform.localScale;
			scale.x = Mathf.Abs(scale.x) * (value == ENUM_CREATURE_VIEW.RIGHT ? -1f : 1f);
			CreatureSpine.cachedTransform.localScale = scale;
		}
	}

	/// <summary>
	/// 승리 동작 (로비에서 팀이 취하는 자세)
	/// </summary>
	public void setCreatureWin()
	{
		if (CreatureSpine != null && CreatureSpine.state != null)
			CreatureSpine.state.SetAnimation(0, "win", true);
	}

	/// <summary>
	/// 이름/레벨 영역을 스파인 발밑에 맞춘다. isShowLevel 이 false 면 레벨을 감춘다
	/// </summary>
	public void UpdateBottomPosition(bool isShowLevel)
	{
		if (CreatureLevelLabel != null)
			CreatureLevelLabel.cachedGameObject.SetActive(isShowLevel);
		if (CreatureBottomObj != null && CreatureSpine != null)
		{
			Vector3 pos = CreatureBottomObj.transform.localPosition;
			pos.x = CreatureSpine.cachedTransform.localPosition.x;
			CreatureBottomObj.transform.localPosition = pos;
		}
	}
}
