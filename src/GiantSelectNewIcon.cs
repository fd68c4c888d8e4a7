using UnityEngine;

/// <summary>
/// 자이언트 선택 셀의 표시 : 살 수 있는 자이언트이거나, 가진 자이언트의 스킬을 올릴 수 있을 때
/// </summary>
public class GiantSelectNewIcon : NewIcon
{
	private Giant _UserGiant;

	public Giant UserGiant
	{
		get { return _UserGiant; }
		set
		{
			_UserGiant = value;
			updatePopup();
		}
	}

	protected override void UpdateNewIcon()
	{
		if (UserGiant == null)
		{
			IsNew = false;
			return;
		}
		if (UserGiant.IsEnableGiant)
			IsNew = GiantNewIcon.IsAnyResult(UserGiant);
		else
			IsNew = MonoSingleInstance<AccountManager>.Instance.Player.GiantPoint.Value >= UserGiant.GiantBuyPiece;
	}
}
