/*
 * Shows one guild exchange shop entry: assigning `piece` fills in its illustration, name, required
 * count and star row, and enables the exchange button only when the player owns enough of the
 * piece number held in `currentPieceNo`. `onInit` caches the button label and sprite, the star
 * sprites and a per-cell material, and the `piece` setter relies on all of them. So the cell must
 * be initialised, and `currentPieceNo` assigned, before `piece` is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_GuildExchangeShop : Common_Init {

	public UIButton Button;

	[SerializeField] UITexture illustSprite;


	[SerializeField] UIGrid starsGrid;

	[SerializeField] UILabel nameLabel;
	[SerializeField] UILabel pieceCountLabel;

	[SerializeField] UIButton exchangeBtn;

	[SerializeField] UISprite itemSprite;

	[SerializeField] UISprite typeSprite;
	[SerializeField] UISprite bottomDimBg;

	UILabel btnLabel;
	UISprite btnSprite;

	List<UISprite> starsList;
	Piece _piece;
	/// <summary>
	/// Read by the piece setter to look up how many pieces the player owns, so it has to be
	/// assigned before piece.
	/// </summary>
	public int currentPieceNo;

	protected override void onInit() {
		base.onInit ();

		starsList = new List<UISprite>();
		btnLabel = exchangeBtn.GetComponentInChildren<UILabel> ();

		// Star sprites are kept in child order, and a star's index decides whether the setter
		// shows or hides it.
		UISprite[] stupidList = starsGrid.GetComponentsInChildren<UISprite> ();
		for (int i = 0; i < stupidList.Length; i++) {
			starsList.Add(stupidList[i]);
		}
		btnSprite = exchangeBtn.GetComponent<UISprite> ();

		// A new Material built from the loaded one gives each cell its own copy, so setting
		// mainTexture in the setter changes only this cell's illustration.
		illustSprite.material = new Material (Resources.Load<Material> ("Texture/FixedSummonMask"));
	}

	public Piece piece {
		get {
			return _piece;
		}
		set { 
			_piece = value;

			// Assigning null stores null and leaves every widget as it was.
			if (_piece != null) {
				// The illustration's local y is set per type below (0 for creatures, 50 for items)
				// and written back after the switch.
				Vector3 temp = illustSprite.cachedTransform.localPosition;
				switch (_piece.Type) {
				case Piece.ENUM_PIECE_TYPE.CREATURE:
					Ability cellAbility = _piece.CompleteTarget as Ability;
					// The formatted atlas name is passed as both the bundle name and the object
					// name.
					string cellBundleName = CommonNew.StrBuilder.AppendFormat ("Illust_{0}_Atlas", cellAbility.mInfo.CharNo).ToString ();
					string cellObjectName = "illust";
					UIAtlas cellAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas> (cellBundleName, cellBundleName);

					illustSprite.material.mainTexture = cellAtlas.texture;
					illustSprite.color = Color.white;
					typeSprite.spriteName = Ability.getTypeSpriteName (_piece.CompleteTarget as Ability);
					typeSprite.MakePixelPerfect ();
					typeSprite.cachedTransform.localScale = new Vector3 (0.6f, 0.6f, 1f);

					itemSprite.cachedGameObject.SetActive (false);
					bottomDimBg.cachedGameObject.SetActive (true);
					temp.y = 0;
					break;
				case Piece.ENUM_PIECE_TYPE.ITEM:
					// Items get a grey tint on the illustration (about 126/255 per channel), a
					// visible item icon and no bottom dim background.
					illustSprite.color = new Color (0.49411765f, 0.49411765f, 0.49411765f);
					itemSprite.cachedGameObject.SetActive (true);
					bottomDimBg.cachedGameObject.SetActive(false);
					SingleInstance<GameManager>.Instance.setItemImage (itemSprite, _piece.CompleteTarget as Item);
					temp.y = 50;
					break;
				}

				illustSprite.cachedTransform.localPosition = temp;

				nameLabel.text = _piece.CompleteTarget.ObjectName;

				int myCount = MonoSingleInstance<AccountManager>.Instance.Player.getPieceCount (currentPieceNo);
				int needCount = _piece.NeedCount;
				// The label shows the required count, not the owned count; "N0" adds group
				// separators in the current culture, e.g. 1200 becomes "1,200" in en-US.
				pieceCountLabel.text = _piece.NeedCount.ToString("N0");

				// The comparison is inclusive: owning 30 with 30 needed enables the button, while
				// 29 disables it.
				bool available = (myCount >= needCount);

				exchangeBtn.isEnabled = available;
				// A disabled button gets a black sprite and a grey label; an enabled one gets
				// white and a pale cream.
				btnSprite.color =available == true ? Color.white:Color.black;
				btnLabel.color = (available == true)?(new Color(0.99607843f, 0.95686275f, 0.80784315f)): (new Color(0.6392157f, 0.6392157f, 0.6392157f));

				// The star count is fixed at 5, and the ternary caps the sprite grade at 6. Stars
				// at index 0–4 are shown and any further stars are hidden.
				int starCount = 5;
				string starSprite = CommonNew.StrBuilder.AppendFormat ("star_grade{0}", (starCount > 6) ? 6 : starCount ).ToString();

				for (int i = 0; i < starsList.Count; i++) {
					if (i < starCount) {
						starsList [i].cachedGameObject.SetActive (true);
						starsList [i].spriteName = starSprite;
					} else {
						starsList [i].cachedGameObject.SetActive (false);
					}
				}

				// Repositioning lets the grid lay out again after stars are shown or hidden.
				starsGrid.Reposition ();
			}
		}
	}
}
