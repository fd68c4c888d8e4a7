/*
 * Shows the player's selected giant as a clickable card. Each refresh reads the selected giant
 * from the account, fills the name and title labels, loads its thumbnail atlas, and tints the
 * picture black when a summon is not currently possible. Clicking the card opens the giant
 * selection popup.
 */
using UnityEngine;

public class GiantInfo : UpdatePopup {
	public UILabel GiantTitleLabel;
	public UILabel GiantNameLabel;
	public UISprite GiantIllustSprite;

    Giant _UserGiant = null;

    public Giant UserGiant {
        set
        {
            // A null value is stored, but the labels and sprite keep showing the previous giant.
            _UserGiant = value;
            if (UserGiant != null )
            {
                if (GiantNameLabel != null)
                {
                    GiantNameLabel.text = UserGiant.GiantName;
                }
                if (GiantTitleLabel != null)
                {
                    GiantTitleLabel.text = UserGiant.GiantTitle;
                }


                // For GiantNo 3 the format gives Giant_3_Info_Thum, which serves as both the
                // bundle name and the asset name.
                string Name = CommonNew.StrBuilder.AppendFormat(GiantThumAtlasName, UserGiant.GiantNo).ToString();
                GiantIllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(Name, Name);
                GiantIllustSprite.color = (SingleInstance<GameManager>.Instance.IsAbleGiantSummon(BattleStageMode.ADVENTURE, 0)) ? Color.white : Color.black;
            }
        }
        get
        {
            return _UserGiant;
        }
    }

	protected override void onInit () {
		base.onInit ();

		UIButton btn = GetComponent<UIButton> ();
		EventDelegate ed = new EventDelegate ();
		// The handler is bound by method name, so renaming onClickGiantSelect silently breaks the
		// click.
		ed.Set (this, "onClickGiantSelect");
		btn.onClick.Add (ed);
	}

	protected override void onEnter () {
		base.onEnter ();
        updatePopup();
	}

	void onClickGiantSelect() {
		//GiantSelect popup on
		PopupInstance<Popup_GiantSelect>.Show ();
	}

	protected override void updatePopup(){
		base.updatePopup();
        UserGiant = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant;
    }


    private static string GiantThumAtlasName = "Giant_{0}_Info_Thum";
}
