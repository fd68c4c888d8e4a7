using UnityEngine;

/// <summary>
/// 길드 대전 스쿼드 칸 (번호, 크리처, 빼기 버튼, 다음에 채울 칸 표시)
/// </summary>
public class Cell_GuildGreatBattleSquad : Cell_CreatureRarity
{
	public UISprite ThumSprite;
	public UILabel NumberLabel;
	public UIButton addButton;
	public GameObject EmptyObj;
	public UISprite FirstSprite;

	Ability _ability;
	/// <summary>
	/// 이 칸의 크리처 (없으면 null)
	/// </summary>
	public Ability ability
	{
		get { return _ability; }
	}

	/// <summary>
	/// 크리처가 들어 있는지
	/// </summary>
	public bool Equip
	{
		get { return _ability != null; }
	}

	int _number;
	public int number
	{
		get { return _number; }
		set
		{
			_number = value;
			NumberLabel.text = _number.ToString();
		}
	}

	bool _isFirst;
	/// <summary>
	/// 다음에 채울 칸
	/// </summary>
	public bool isFirst
	{
		get { return _isFirst; }
		set
		{
			_isFirst = value;
			FirstSprite.cachedGameObject.SetActive(_isFirst);
		}
	}

	bool IsEditable;

	/// <summary>
	/// 크리처를 넣는다. Editable이면 빼기 버튼을 보여준다
	/// </summary>
	public void setSquad(Ability Creature, bool Editable)
	{
		_ability = Creature;
		IsEditable = Editable;
		ThumSprite.cachedGameObject.SetActive(Creature != null);
		EmptyObj.SetActive(Creature == null);
		if (Creature != null)
			SingleInstance<GameManager>.Instance.setThumImage(ThumSprite, Creature, false);
		UserCreature = Creature;
		switchMode(Editable);
	}

	/// <summary>
	/// 편집 중이면 빼기 버튼을 보여준다. IsFocus면 편집 중 빈 칸에 다음 칸 표시를 한다
	/// </summary>
	public void switchMode(bool IsEdit, bool IsFocus = false)
	{
		addButton.cachedGameObject.SetActive(IsEdit && IsEditable && Equip);
		FirstSprite.cachedGameObject.SetActive(_isFirst || (IsEdit && IsFocus && !Equip));
	}

	/// <summary>
	/// 연계 표시를 다시 계산한다
	/// </summary>
	public void checkChain()
	{
		UserCreature = _ability;
	}
}
