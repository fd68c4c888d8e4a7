using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 탭 버튼 묶음. 누른 탭은 선택(버튼 비활성 상태 = 선택 모양)이 되고 나머지는 풀린다
/// LABELCOLOR 이면 탭 라벨 색도 선택/기본 색으로 바꾼다
/// </summary>
public class TabList
{
	public enum ENUM_TABLIST_SWITCH
	{
		NONE,
		LABELCOLOR,
	}

	/// <summary>
	/// 라벨 색, 외곽선 색, 외곽선 거리
	/// </summary>
	public class LabelEffect
	{
		public Color LabelColor;
		public Color EffectColor;
		public Vector2 EffectDistance;

		public LabelEffect(Color labelColor, Color effectColor, Vector2 effectDistance)
		{
			LabelColor = labelColor;
			EffectColor = effectColor;
			EffectDistance = effectDistance;
		}

		public void Apply(UILabel label)
		{
			if (label == null)
				return;
			label.color = LabelColor;
			label.effectColor = EffectColor;
			label.effectDistance = EffectDistance;
		}
	}

	public ENUM_TABLIST_SWITCH SwitchType = ENUM_TABLIST_SWITCH.NONE;
	public List<UIButton> Tabs = new List<UIButton>();

	private LabelEffect NormalEffect;
	private LabelEffect SelectEffect;
	private int _SelectedIndex = -1;

	public int SelectedIndex
	{
		get { return _SelectedIndex; }
	}

	public void AddTab(UIButton Tab)
	{
		if (Tab != null && !Tabs.Contains(Tab))
			Tabs.Add(Tab);
	}

	/// <summary>
	/// 기본 탭 라벨, 선택된 탭 라벨
	/// </summary>
	public void setLabelEffect(LabelEffect Normal, LabelEffect Select)
	{
		NormalEffect = Normal;
		SelectEffect = Select;
	}

	/// <summary>
	/// Tab 을 선택하고 그 번호를 돌려준다 (목록에 없으면 -1)
	/// </summary>
	public int onClickEvent(UIButton Tab)
	{
		_SelectedIndex = Tabs.IndexOf(Tab);
		for (int i = 0; i < Tabs.Count; i++)
		{
			bool isSelect = i == _SelectedIndex;
			Tabs[i].isEnabled = !isSelect;
			if (SwitchType == ENUM_TABLIST_SWITCH.LABELCOLOR)
			{
				LabelEffect effect = isSelect ? SelectEffect : NormalEffect;
				if (effect != null)
					effect.Apply(Tabs[i].GetComponentInChildren<UILabel>());
			}
		}
		return _SelectedIndex;
	}
}
