/*
 * Lobby widget for the fixed summon offer. On init it builds an item cell under the background
 * sprite and wires the button. On enter it shows itself only when tutorial content 1 is unlocked,
 * and only then starts a refresh loop that runs once a second. That loop mirrors the player's
 * SummonFixedData: it shows or hides the background, swaps the creature cell when the creature
 * changes and writes the remaining time. A click opens a guide popup for low-level players at most
 * once per stored day-of-month value; otherwise it opens the creature book for the current
 * creature.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FixedSummonObj : Common_Init
{
	/* ===== Inspector ===== */
	Cell_ItemDefaultInfo FixedCreature;
	public UILabel TimeLabel;
	public UILabel CommentLabel;
	public UIButton Button;
	public UISprite FixedBg;

	/* ===== 유니티 기본 함수 ===== */
	protected override void onInit()
	{
		base.onInit();

		GameObject obj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		// The cell is a child of FixedBg, so when the refresh loop hides FixedBg it hides the
		// creature cell as well.
		FixedCreature = NGUITools.AddChild(FixedBg.cachedGameObject, obj).GetComponent<Cell_ItemDefaultInfo>();
		FixedCreature.cachedTransform.localPosition = new Vector3(0, 8, 0);
		FixedCreature.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		EventDelegate ede = new EventDelegate();
		// The handler is bound by its name as a string, so renaming onClickFixedSummon breaks the
		// button without any compile error.
		ede.Set(this,"onClickFixedSummon");
		Button.onClick.Add(ede);
	}

	protected override void onEnter()
	{
		base.onEnter();
		bool IsAble = SingleInstance<TutorialManager>.Instance.IsAbleContent(1 , false);
		// When the content is locked the object is deactivated and the refresh loop is never
		// started.
		cachedGameObject.SetActive(IsAble);

		if(true == IsAble)
		{
			StartCoroutine (FixedSummonRoutine ());
		}
	}

	void onClickFixedSummon()
	{
		// The key includes the player number, so each account on the device keeps its own
		// last-shown day.
		string strClientKey = CommonNew.StrBuilder.AppendFormat ("FixedSummonGuide{0}", MonoSingleInstance<AccountManager>.Instance.Player.No).ToString ();
		
		int nLastFixedSummonDate = 0;
		// Only the day of the month is kept, in the range 1–31. If the guide was shown on the 5th,
		// "5" is stored, and another click that day opens the book instead; the 5th of a later
		// month also matches.
		int nDate = SingleInstance<GameManager>.Instance.NowDate.Day;
		
		string strData = SingleInstance<ClientDataManager>.Instance.getUserClientData (strClientKey);
		if (string.IsNullOrEmpty (strData) == false) {
			nLastFixedSummonDate = int.Parse (strData);
		}
		 
		if (MonoSingleInstance<AccountManager>.Instance.Player.Level.Value <= Popup_FixedSummonGuide.LevelLimit &&
		    nDate != nLastFixedSummonDate && !SingleInstance<GameManager>.Instance.IsScenarioTutorialOn) {
			// The day is saved before the popup opens, so the guide is not shown again that day
			// even if the popup is closed at once.
			SingleInstance<ClientDataManager>.Instance.setUserClientData (strClientKey, nDate.ToString());
			PopupInstance<Popup_FixedSummonGuide>.Show();
		} else {
			Ability Data = MonoSingleInstance<AccountManager>.Instance.Player.SummonFixedData.NowFixedCreature;
			PopupInstance<Popup_CreatureBook>
			.Show().setPopup(Data);
		}
	}

	IEnumerator FixedSummonRoutine()
	{
		SummonFixed data = MonoSingleInstance<AccountManager>.Instance.Player.SummonFixedData;
		while (true) {
			if(true == data.IsEnableFixed)
			{
				FixedBg.cachedGameObject.SetActive(true);
				Ability NowFixedCreature = data.NowFixedCreature;
				
				// This is a reference comparison, so the cell and the comment text are rewritten
				// only when a different creature object comes in.
				if(FixedCreature.UserObj != NowFixedCreature)
				{
					FixedCreature.UserObj = NowFixedCreature;
					CommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FixedSummonDetail"),NowFixedCreature.CharRarity).ToString();
				}
				TimeSpan RemainTime = data.ReaminTime;
				// Hours come from TotalHours, so they don't wrap at 24: 26h 5m 9s shows as
				// "26:05:09".
				TimeLabel.text = CommonNew.StrBuilder.AppendFormat("{0}:{1}:{2}",(int)RemainTime.TotalHours,RemainTime.Minutes.ToString("00"),RemainTime.Seconds.ToString("00")).ToString();
			}
			else
			{
				FixedBg.cachedGameObject.SetActive(false);
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
}
