/*
 * Shows a stage's number as MainNo-StageNo (for example 3-7), its name, and a lock when
 * IsEnablePlay is false. The star count shows only for a playable stage that has a History.
 * setSelectBg toggles the selection background.
 */
using UnityEngine;

/// <summary>
/// 던전 스테이지 목록의 셀 (번호, 이름, 별 개수, 잠김, 선택 배경)
/// </summary>
public class Cell_StageInfo : Common_Init
{
	public UIButton Button;
	public UILabel StageNoLabel;
	public UILabel StageNameLabel;
	public UILabel StarLabel;
	public UISprite SelectBgSprite;
	public UISprite LockSprite;

	Stage _UserStage;
	public Stage UserStage
	{
		get { return _UserStage; }
		set
		{
			_UserStage = value;
			// A null stage is stored, but the labels keep their previous values.
			if (_UserStage == null)
				return;

			StageNoLabel.text = CommonNew.StrBuilder.AppendFormat("{0}-{1}", _UserStage.MainNo, _UserStage.StageNo).ToString();
			StageNameLabel.text = _UserStage.StageName;
			bool IsEnable = _UserStage.IsEnablePlay();
			LockSprite.cachedGameObject.SetActive(!IsEnable);
			StarLabel.cachedGameObject.SetActive(IsEnable && _UserStage.History != null);
			// Reads back the flag just set, so History is read only when it is known to be
			// non-null.
			if (StarLabel.cachedGameObject.activeSelf)
				StarLabel.text = _UserStage.History.StageGradeCount.ToString();
		}
	}

	public void setSelectBg(bool IsSelect)
	{
		SelectBgSprite.cachedGameObject.SetActive(IsSelect);
	}
}
