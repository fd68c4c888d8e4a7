/*
 * Shows the recipe for making one piece of equipment and sends the make request. Assigning
 * UserEquipMake fills the result cell, the material slots and the option labels; the result cell
 * and the six material cells must already exist from onInit. A material cell's recipe button opens
 * a guide listing the black market and every stage that drops the recipe. The make button sends a
 * request; its response opens the make effect popup and refreshes the material slots. A tutorial
 * flag is stored when the slots are filled, so later popup refreshes can reuse it.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_EquipMakeDetail : PopupInstance<Popup_EquipMakeDetail>
{
	public override bool IsEnablePopup
	{
		get{
			// The popup is only available when the tutorial manager allows content 5. The same
			// number is used below to check whether that tutorial is running.
			return SingleInstance<TutorialManager>.Instance.IsAbleContent(5, true);
		}
	}

	/// <summary>
	/// Static settings read by the popup base class: background and touch flags, plus the prefab
	/// path the popup loads from.
	/// </summary>
	static Popup_EquipMakeDetail()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipMakeDetail";
	}

	public UILabel EquipNameLabel;
	public UILabel[] EquipOptionLabel;
	public UILabel[] EquipOptionValueLabel;
	public UILabel EquipRandOptionCommentLabel;

	public UISprite MaterialBgSprite;
	public UIGrid MaterialSlotGrid;

	private Cell_ItemDefaultInfo ResultEquipMake;
	public UIButton EquipMakeBtn;

	private bool _IsTutorial;

	private List<Cell_EquipMakeMaterial> MaterialCellList;

	private Combine _UserEquipMake;
	/// <summary>
	/// Assigning null stores null and leaves the old display in place. Any other value rebuilds
	/// every part of the view.
	/// </summary>
	public Combine UserEquipMake
	{
		set
		{
			_UserEquipMake = value;

			if(UserEquipMake != null)
			{
				ResultEquipMake.UserObj = UserEquipMake.CombineTarget;
				// Material cells get the current tutorial state so they can behave differently
				// while tutorial 5 is running.
				setMaterialCount(SingleInstance<TutorialManager>.Instance.IsRunningTutorial(5));

				EquipNameLabel.text = UserEquipMake.CombineTarget.ItemName;

				Equip target = UserEquipMake.CombineTarget;

				// One label pair per option slot. Options past the number of labels are not shown,
				// and unused slots are hidden.
				for(int i = 0; i < EquipOptionLabel.Length; ++i)
				{
					if(target.OptionList.Count > i)
					{
						EquipOptionLabel[i].gameObject.SetActive(true);
						EquipOptionValueLabel[i].gameObject.SetActive(true);
						EquipOptionLabel[i].text = target.OptionList[i].OptionName;
						EquipOptionValueLabel[i].text = target.OptionList[i].OptionValueComment;
					}
					else
					{
						EquipOptionLabel[i].gameObject.SetActive(false);
						EquipOptionValueLabel[i].gameObject.SetActive(false);

					}
				}

				// The format argument is the option count minus one. For example, a target with 4
				// options fills in 3.
				EquipRandOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipMakeRandOptionComment"), target.OptionList.Count - 1).ToString();

				// Lays the grid out again after material cells have been shown or hidden.
				MaterialSlotGrid.Reposition();
			}
		}get{
			return _UserEquipMake;
		}
	}


	protected override void onInit ()
	{
		base.onInit ();
		MaterialCellList = new List<Cell_EquipMakeMaterial>();
		GameObject resultObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		ResultEquipMake = NGUITools.AddChild(this.cachedGameObject, resultObj).GetComponent<Cell_ItemDefaultInfo>();
		ResultEquipMake.cachedTransform.localPosition = new Vector3(-487, 167);

		GameObject materialObj = Resources.Load("Prefabs/UI/Popup/Popup_Equip/Cell_EquipMakeMaterial") as GameObject;
		// Exactly six material cells are made, so a recipe with more than six materials shows only
		// the first six.
		for(int i = 0; i < 6; ++i)
		{
			Cell_EquipMakeMaterial newMaterial = NGUITools.AddChild(MaterialSlotGrid.cachedGameObject, materialObj).GetComponent<Cell_EquipMakeMaterial>();
			newMaterial.FindRecipeCallback = onClickFindRecipe;
			MaterialCellList.Add(newMaterial);
		}

		// NGUI's EventDelegate finds the handler by method name. Renaming onClickEquipMake without
		// changing this string breaks the button.
		EventDelegate MakeEvent = new EventDelegate(this, "onClickEquipMake");
		EquipMakeBtn.onClick.Add(MakeEvent);
	}

	protected override void onStart ()
	{
		base.onStart ();
		MaterialSlotGrid.Reposition();
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("EquipMakeTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH);
		HideUI();

		setBackGround();

		SingleInstance<TutorialManager>.Instance.CheckTutorial();
	}

	private void onClickFindRecipe()
	{
		// Slot 0 is the black market button, and each drop stage takes the next slot. With 3 drop
		// stages the array holds 4 buttons.
		Popup_Guide.GuideBtnData[] btnData = new Popup_Guide.GuideBtnData[UserEquipMake.DropStageList.Count + 1];
		btnData[0] = new Popup_Guide.GuideBtnData(SingleInstance<StringManager>.Instance.getString("EquipMakeGuideBtn"), delegate {
			Popup_BlackMarket blackMarket = Popup_BlackMarket.Show();
			blackMarket.FirstSelectTab = blackMarket.TabRecipe;
			blackMarket.FindItemIndex(UserEquipMake.Recipe);
		});

		for(int i = 0 ; i < UserEquipMake.DropStageList.Count ; ++i)
		{
			// Declared inside the loop so each delegate keeps its own stage, not the last one.
			Stage tempStage = UserEquipMake.DropStageList[i];
			// Builds text such as "2-7(level name)". The level name's key is built with
			// StrBuilder1 because StrBuilder is in use for the outer text.
			string stageNameStr = CommonNew.StrBuilder.AppendFormat("{0}-{1}({2})", tempStage.MainNo, tempStage.StageNo, SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("StageInfoLevel{0}", tempStage.StageLevel).ToString())).ToString();

			btnData[i+1] = new Popup_Guide.GuideBtnData(stageNameStr, delegate {
				if(tempStage.IsEnablePlay())
				{
					Popup_StageEnter enter = Popup_StageEnter.Show();
					enter.UserStage = tempStage;
					enter.FocusItem = UserEquipMake.Recipe;
				}
				else
				{
					Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("StageInfoEnterError"));
				}


			});
		}

		Popup_Guide.Show().setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipMakeGuideMessage"), UserEquipMake.Recipe.ItemName).ToString(), btnData);
	}

	private void onClickEquipMake()
	{
		// While tutorial 5 runs, the material and bag space checks are skipped and the request
		// goes out directly.
		if(!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(5))
		{
			if(!UserEquipMake.IsMake(true))
			{
				Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipMakeMakeError"));
				return;
			}

			if(!AccountManager.Instance.Player.Bag.IsEquipSpace)
			{
				Popup_Message.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageEquipFull"));
				return;
			}
		}

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("combine_no", UserEquipMake.CombineNo.ToString());

		// The server's answer goes to responseEquipMake.
		NetworkManager.Instance.requestApi("game_equip/equip_make.php", param, responseEquipMake);
	}

	private void responseEquipMake(JSONNode data)
	{
		Popup_EquipMakeEffect.Show();
		// Fills the slots again with the tutorial flag off, so they reflect the materials after
		// the make.
		setMaterialCount(false);
	}

	private void setMaterialCount(bool IsTutorial)
	{
		// Kept so that updatePopup can repeat this call with the same flag.
		_IsTutorial = IsTutorial;

		if(UserEquipMake != null)
		{
			for(int i = 0; i < MaterialCellList.Count; ++i)
			{
				if(UserEquipMake.Materials.Count > i)
				{
					MaterialCellList[i].gameObject.SetActive(true);
					MaterialCellList[i].IsTutorial = IsTutorial;
					MaterialCellList[i].UserItem = UserEquipMake.Materials[i];
				}
				else
				{
					MaterialCellList[i].gameObject.SetActive(false);
				}
			}
		}

	}

	protected override void updatePopup ()
	{
		base.updatePopup ();
		// Refreshes the material slots whenever the popup is updated, for example after materials
		// change elsewhere.
		setMaterialCount(_IsTutorial);
	}

}
