/*
 * Shows the contents of a guild shop random box: its image, name and price, and a scrolling list
 * of each reward with its quantity range. setItem has to run after onInit has created labelsList.
 * It stores the box that the scroll callbacks read and the callback that the buy button runs after
 * the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonNew;
using SimpleJSON;

public class Popup_GuildShopBoxRandomList : PopupInstance<Popup_GuildShopBoxRandomList> {
    [SerializeField]
    CommonPrice itemPrice;

	[SerializeField] UltimateScroll scrollView;
	[SerializeField] UISprite itemSprite;
	[SerializeField] UILabel itemNameLabel;

	private RandomBox _box;
	private System.Action _confirmCallback;

	static Popup_GuildShopBoxRandomList() {
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildShop/Popup_GuildShopBoxRandomList";
	}

	protected override void onInit() {
		base.onInit();
		labelsList = new List<CellLabels>();
	}

	public void setItem ( GuildShop shopItem, RandomBox box, System.Action confirmCallback ) {
		this._box = box;
		this._confirmCallback = confirmCallback;

		SingleInstance<GameManager>.Instance.setItemImage ( this.itemSprite, shopItem.GuildShopItem, true );
		this.itemSprite.cachedTransform.localScale = new Vector3( 3f, 3f, 3f );
		this.itemNameLabel.text = shopItem.GuildShopItem.ProductName;
        this.itemPrice.setPrice(shopItem.GuildShopItem.ItemBuyPrice, shopItem.GuildShopItem.ItemBuyType);

        if (!scrollView.IsInit) {
			GameObject cellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildShop/Cell_GuildShopBoxRandomList") as GameObject;

			List<Common_Init> list = scrollView.setUltimateScroll<Common_Init>(cellPrefab, getItemListCount, setItemListCell);

			// The first two child labels of each pooled cell are cached once, the first for the
			// reward name and the second for its count range.
			for(int i=0; i < list.Count; i++) {
				UILabel[] labels = list[i].GetComponentsInChildren<UILabel>();
				CellLabels cellLabels = new CellLabels();
				cellLabels.label1 = labels[0];
				cellLabels.label2 = labels[1];
				labelsList.Add(cellLabels);
			}
		}
		
		scrollView.ResetPosition(0);
		scrollView.CallNotiAllCell();
	}

	/// <summary>
	/// Reads _box, so it gives a count only after setItem has stored a box.
	/// </summary>
	private int getItemListCount() {
		return _box.Count;
	}

	/// <summary>
	/// Writes the range as min~max from the two entries of getRewardCount, so a reward giving 1 to
	/// 5 shows "1~5".
	/// </summary>
	private void setItemListCell(int CellIndex, int index) {
		labelsList[CellIndex].setTexts( _box.getReward(index).ProductName
            , StrBuilder.AppendFormat( "{0}~{1}",
			        _box.getRewardCount(index)[ 0 ],
			        _box.getRewardCount(index)[ 1 ] ).ToString());
	}

	List<CellLabels> labelsList;
	class CellLabels {
        public UILabel label1;
		public UILabel label2;

		public void setTexts(string str1, string str2) {
			label1.text = str1;
			label2.text = str2;
		}
	}
    
	/// <summary>
	/// The popup closes before the callback runs. Without a callback, Buy only closes the popup.
	/// </summary>
	public void onClickBuy() {
		onClickExit();
		if(_confirmCallback != null) {
			_confirmCallback();
		}
	}

	public void onClickCancel() {
		onClickExit();
	}
}
