using UnityEngine;

/// <summary>
/// List cell that shows one giant; assigning UserGiant redraws its widgets, and updatePopup re-runs
/// that drawing.
/// </summary>
public class Cell_GiantSelect : UpdatePopup
{
	public Giant UserGiant
	{
		get
		{
			return this._UserGiant;
		}
		set
		{
			this._UserGiant = value;
			// A null giant only clears the backing field, so the widgets keep showing the previous
			// giant.
			if (this.UserGiant != null)
			{
				this.NewIcon.UserGiant = this.UserGiant;
				this.GiantLockObj.SetActive(!this.UserGiant.IsEnableGiant);
				this.GiantUnLockObj.SetActive(this.UserGiant.IsEnableGiant);
				this.GiantNameLabel.text = this.UserGiant.GiantName;
				this.GiantTitleLabel.text = this.UserGiant.GiantTitle;
				if (this.UserGiant.IsEnableGiant)
				{
					// Unlocked giants split on whether they are the player's current selection:
					// the selected one keeps full colour and shows the used marker, the others are
					// greyed and show the select button.
					bool flag = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant == this.UserGiant;
					this.GiantIllustSprite.color = ((!flag) ? new Color(0.39215687f, 0.39215687f, 0.39215687f) : Color.white);
					this.GiantUsedButton.SetActive(flag);
					this.GiantSelectButton.cachedGameObject.SetActive(!flag);
					this.GiantNameLabel.color = Color.white;
					this.GiantTitleLabel.color = Color.white;
				}
				else
				{
					// For locked giants, IsUpdated picks what is greyed: the illustration, with
					// the lock group shown, or the labels, with the updated marker shown.
					if (this.UserGiant.IsUpdated)
					{
						this.GiantIllustSprite.color = new Color(0.39215687f, 0.39215687f, 0.39215687f);
						this.GiantNameLabel.color = Color.white;
						this.GiantTitleLabel.color = Color.white;
						this.GiantUpdatedObj.SetActive(false);
						this.GiantLockSortObj.SetActive(true);
					}
					else
					{
						this.GiantIllustSprite.color = Color.white;
						this.GiantNameLabel.color = new Color(0.39215687f, 0.39215687f, 0.39215687f);
						this.GiantTitleLabel.color = this.GiantNameLabel.color;
						this.GiantUpdatedObj.SetActive(true);
						this.GiantLockSortObj.SetActive(false);
					}
					this.GiantNeedPieceLabel.text = this.UserGiant.GiantBuyPiece.ToString();
					NGUIManager.WidgetsSort(this.GiantLockSortObj, 5f, UIWidget.Pivot.Center);
				}
				// The atlas name embeds GiantNo, so each giant loads its own illustration atlas
				// from the asset bundle manager.
				string str = CommonNew.StrBuilder.AppendFormat("UI_GiantSelectPopup_Illust{0}_Atlas", this.UserGiant.GiantNo).ToString();
				this.GiantIllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(str, str, true, false);
				// Runs after the atlas swap so the button's normal sprite matches the
				// illustration.
				this.GiantButton.normalSprite = this.GiantIllustSprite.spriteName;
			}
		}
	}
	protected override void updatePopup()
	{
		base.updatePopup();
		// Assigning the property to itself re-runs the setter, so the cell redraws when outside
		// state such as the selected giant changes.
		this.UserGiant = this.UserGiant;
	}
	public UISprite GiantIllustSprite;
	public UISprite GiantUseButtonSprite;
	public UILabel GiantNameLabel;
	public UILabel GiantTitleLabel;
	public UILabel GiantUseLabel;
	public UILabel GiantNeedPieceLabel;
	public UIButton GiantButton;
	public UIButton GiantSelectButton;
	public UIButton GiantBuyButton;
	public GameObject GiantUsedButton;
	public GameObject GiantLockObj;
	public GameObject GiantUnLockObj;
	public GameObject GiantLockSortObj;
	public GameObject GiantUpdatedObj;
	public GiantSelectNewIcon NewIcon;
	private Giant _UserGiant;
}
