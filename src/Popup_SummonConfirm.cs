/*
 * Confirms a summon pull and sends the purchase. onInit adds the display cell, wires the 10-pull
 * and single-pull buttons to onClickSummon with counts 10 and 1, builds the benefit text and loads
 * the item numbers that get the 10-pull benefit. Callers show the popup and then call
 * setPullConfirm, which picks the pull and the button layout. onClickSummon checks bag space, adds
 * fixed and free flags as request parameters and buys through AccountManager. responseApi opens
 * the result or an error message and closes the popup in both cases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_SummonConfirm : PopupInstance<Popup_SummonConfirm>
{
	private Cell_SummonConfirm Cell;
	public UIButton Summon10Btn;
	public UIButton SummonBtn;
	public UILabel BenefitLabel;
	[HideInInspector]
	public Ability FixedCreature; //비고정 소환인 경우, null
	private bool IsFreeSummon;
	private int FixedSummonItemNo;
	private List<int> Benefit10ItemNoList = new List<int>();
	private int _Count;

	/// <summary>
	/// The setter stores the pull in the cell and shows the benefit label only when the item number
	/// is in Benefit10ItemNoList and the summon is not free, so IsFreeSummon must be set first.
	/// </summary>
	private Item_Pull UserPull
	{
		get { return Cell.UserPull; }
		set
		{
			Cell.UserPull = value;
			bool IsBenefitPull = false;
			for (int i = 0; i < Benefit10ItemNoList.Count; ++i)
			{
				if (Benefit10ItemNoList[i] == UserPull.ItemNo)
				{
					IsBenefitPull = true;
					break;
				}
			}
			BenefitLabel.cachedGameObject.SetActive(IsBenefitPull && !IsFreeSummon);
		}
	}

	static Popup_SummonConfirm()
	{
		PopupInstance<Popup_SummonConfirm>._IsBg = true;
		PopupInstance<Popup_SummonConfirm>._IsBgExit = false;
		PopupInstance<Popup_SummonConfirm>._IsPreventTouch = true;
		PopupInstance<Popup_SummonConfirm>._PopupName = "Prefabs/UI/Popup/Popup_Summon/Popup_SummonConfirm";
	}

	protected override void onInit()
	{
		base.onInit();
		GameObject CellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Summon/Cell_SummonConfirm") as GameObject;
		Cell = NGUITools.AddChild(cachedGameObject, CellPrefab).GetComponent<Cell_SummonConfirm>();
		Cell.cachedTransform.localPosition = new Vector3(0, 50, 0);
		EventDelegate Summon10Event = new EventDelegate();
		Summon10Event.Set(this, "onClickSummon");
		// parameters[0] is onClickSummon's count argument; this button passes 10 and SummonBtn
		// passes 1.
		Summon10Event.parameters[0].value = 10;
		Summon10Btn.onClick.Add(Summon10Event);
		EventDelegate SummonEvent = new EventDelegate();
		SummonEvent.Set(this, "onClickSummon");
		SummonEvent.parameters[0].value = 1;
		SummonBtn.onClick.Add(SummonEvent);
		FixedSummonItemNo = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("FixedSummonItemNo"));
		SimpleJSON.JSONNode BenefitPullRarity = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("Summon10FixedRarity"));
		// The format gets element 1 as its first argument and element 0 both as the rarity whose
		// label color is encoded and as the third argument.
		BenefitLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Summon10PullBenefit"), BenefitPullRarity[1].AsInt, NGUIText.EncodeColor24(SingleInstance<GameManager>.Instance.getRarityLabelColor(BenefitPullRarity[0].AsInt)), BenefitPullRarity[0].AsInt).ToString();
		SimpleJSON.JSONNode BenefitItemList = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("Summon10FixedItemNo"));
		for (int i = 0; i < BenefitItemList.Count; ++i)
			Benefit10ItemNoList.Add(BenefitItemList[i].AsInt);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		// Starting at zero width and tweening to full scale over 0.5 seconds makes the cell open
		// sideways, then calls onFinishScale on this popup.
		Cell.cachedTransform.localScale = new Vector3(0, 1, 1);
		Hashtable Param = new Hashtable();
		Param.Add("islocal", true);
		Param.Add("scale", Vector3.one);
		Param.Add("time", 0.5f);
		Param.Add("easetype", iTween.EaseType.easeOutQuart);
		Param.Add("oncompletetarget", cachedGameObject);
		Param.Add("oncomplete", "onFinishScale");
		iTween.ScaleTo(Cell.cachedGameObject, Param);
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty);
	}

	public void setPullConfirm(Item_Pull pull, bool IsFree)
	{
		// Assigned before UserPull because the UserPull setter reads it for the benefit label.
		IsFreeSummon = IsFree;
		UserPull = pull;
		// A free summon outside tutorial 1 hides the 10-pull button and centres the single button;
		// otherwise the two sit at x = 170 and x = -170.
		if (IsFreeSummon && !SingleInstance<TutorialManager>.Instance.IsRunningTutorial(1))
		{
			Summon10Btn.cachedGameObject.SetActive(false);
			Vector3 NewPos = SummonBtn.cachedTransform.localPosition;
			NewPos.x = 0;
			SummonBtn.cachedTransform.localPosition = NewPos;
		}
		else
		{
			Summon10Btn.cachedGameObject.SetActive(true);
			Vector3 NewPos = SummonBtn.cachedTransform.localPosition;
			NewPos.x = 170;
			SummonBtn.cachedTransform.localPosition = NewPos;
			NewPos = Summon10Btn.cachedTransform.localPosition;
			NewPos.x = -170;
			Summon10Btn.cachedTransform.localPosition = NewPos;
		}
	}

	public void onClickSummon(int count)
	{
		_Count = count;
		bool IsUseTicket = SingleInstance<TutorialManager>.Instance.IsRunningTutorial(1) || IsFreeSummon;
		// When the bag check fails, this method sends nothing.
		if (MonoSingleInstance<AccountManager>.Instance.CheckForBagForCommonObj(UserPull, count))
		{
			Dictionary<string, string> AddParam = new Dictionary<string, string>();
			// Only a fixed summon sends the creature's CharNo for the server to check.
			if (FixedCreature != null)
				AddParam.Add("is_fixed_check", FixedCreature.mInfo.CharNo.ToString());
			if (IsFreeSummon)
				AddParam.Add("is_free", "1");
			// The purchase goes ahead only when CompareFixedCreature accepts the creature shown
			// here.
			if (MonoSingleInstance<AccountManager>.Instance.Player.SummonFixedData.CompareFixedCreature(FixedCreature))
				MonoSingleInstance<AccountManager>.Instance.BuyItem(Cell.UserPull, count, AddParam, responseApi, IsUseTicket, false);
		}
	}

	/// <summary>
	/// _Count, saved at click time, tells the result popup how many were pulled.
	/// </summary>
	void responseApi(SimpleJSON.JSONNode data)
	{
		if (data["error"] == null)
		{
			PopupInstance<Popup_SummonResult>.Show()
				.setReward(MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetObjs
				, Cell.UserPull, _Count, FixedCreature);
		}
		else
		{
			PopupInstance<Popup_Message>.Show()
					.setMessage(SingleInstance<StringManager>.Instance.getString("SummonFixedError"));
		}
		onClickExit();
	}

	protected override void onClickExit()
	{
		base.onClickExit();
		// Stops the opening scale tween on the cell when the popup closes.
		iTween.Stop(Cell.cachedGameObject);
	}
}
