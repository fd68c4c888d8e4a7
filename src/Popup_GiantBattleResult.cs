/*
 * Result popup for a giant battle. onInit runs initWigets, which decides win or loss from the
 * battle scene, hides the HP, reward and remaining-time widgets, pushes the button area 300 units
 * down, loads the giant's Spine illustration and starts the countdown. UIUpdate starts
 * SetStartEventRator, which spins in the win or lose emblem, fades in the HP and reward areas,
 * drains the HP bar and counter together and slides the buttons back up. SetStartEventRator reads
 * giantInfoNode, so initWigets must run before it. The fade, fill and count helpers run as
 * concurrent coroutines.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using Spine;
using Spine.Unity;

public class Popup_GiantBattleResult : PopupInstance<Popup_GiantBattleResult>
{
	public SkeletonAnimation giantSkeleton;
	public UISprite winSprite;

	public UILabel giantTitleLabel;
	public UILabel giantNameLabel;

	public UISprite giantHpSprite;
	public UILabel giantHpLeftLabel;
	public UILabel giantHpRightLabel;

	public Transform hpArea;
	public Transform rewardDataArea;
	public Transform remainTimeArea;
	public Transform buttonArea;
	public GameObject buttonAreaGameobj;

	private UIWidget[] hpAreaWidgets;
	private UIWidget[] rewardDataAreaWidgets;
	private UIWidget[] remainTimeAreaWidgets;
	
	public GameObject rewardAreaObject;
	public UILabel rewardTitleLabel;

	public UILabel rewardGiantValueLabel;
	public UISprite rewardGiantValueSprite;
	
	public UILabel rewardGarnetValueLabel;
	public UISprite rewardGarnetValueSprite;

	public UILabel changeTimeTitleLabel;
	public UILabel changeTimeValuieLabel;

    public UIButton exitButton;
    public UIButton retryButton;

	private bool isGiantTimeOver = false;

	private JSONNode giantInfoNode;
	private bool isWinBattle = false;
	
	/// <summary>
	/// Popup settings: touches are blocked, a background is shown, and tapping the background does
	/// not close the popup.
	/// </summary>
	static Popup_GiantBattleResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_GiantBattleResult/Popup_GiantBattleResult";
	}
	
	protected override void onInit()
	{
		base.onInit();

        this.IsEnableExit = false;

		initWigets();
	}
	
	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Started by name, so a StopCoroutine call with the same string can stop it.
		StartCoroutine("SetStartEventRator");
	}
	
	/// <summary>
	/// Exit
	/// </summary>
	public void ClickExitButton()
	{
        SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
    }

	/// <summary>
	/// Retry
	/// </summary>
	public void ClickRetryButton()
	{
		PopupInstance<Popup_GiantBattle>.Show();
	}

	/// <summary>
	/// The time argument only picks the branch. Each tick reads giant.GiantRemainTime again, e.g.
	/// 3725 s gives "1:02:05", and refreshes every 0.5 s. The loop ends only through the break when
	/// the label equals strOverTime.
	/// </summary>
	private IEnumerator TimeCoroutine(double time)
	{
		BattleGiant giant = AccountManager.Instance.Player.BattleGiantData;

		string strOverTime = "00:00:00";
		
		// No time left: show the zero string and flag time over immediately, without looping.
		if (time <= 0)
		{
			changeTimeValuieLabel.text = strOverTime;
			isGiantTimeOver = true;
		}
		else
		{
			while (time >= 0)
			{
				System.TimeSpan span = System.TimeSpan.FromSeconds(giant.GiantRemainTime);
                changeTimeValuieLabel.text = CommonNew.StrBuilder.AppendFormat("{0}:{1}:{2}", (int)span.TotalHours, span.Minutes.ToString("00"), span.Seconds.ToString("00")).ToString();

                if (changeTimeValuieLabel.text.CompareTo(strOverTime) == 0)
				{
					isGiantTimeOver = true;
					break;
				}
				
				yield return new WaitForSeconds(0.5f);
			}
		}
		
		yield return null;
	}
	
	private void initWigets()
	{
		InterFace inter = BattleDataManager.Instance.getSceneControl().InterfacePlayer;
		
		// NowMainInterfaceArea is used 1-based, hence the -1. It is a loss if every creature in
		// that area is dead or the battle timer ran out; otherwise it is a win.
		if (inter.interfaceAreaList[inter.NowMainInterfaceArea - 1].IsAllDeadAreaCreatures(false) == true)
		{
			isWinBattle = false;
		}
		else if (BattleDataManager.Instance.getSceneControl().battleTimer.IsTimeOver == true)
		{
			isWinBattle = false;
		}
		else
		{
            isWinBattle = true;
		}
		
		// Caches the child widgets so SetStartEventRator can fade them in later; setting alpha to
		// 0 hides them until then.
		hpAreaWidgets = hpArea.GetComponentsInChildren<UIWidget>();
		rewardDataAreaWidgets = rewardDataArea.GetComponentsInChildren<UIWidget>();
		remainTimeAreaWidgets = remainTimeArea.GetComponentsInChildren<UIWidget>();
		
		for (int i = 0; i < hpAreaWidgets.Length; i++)
		{
			hpAreaWidgets[i].alpha = 0f;
		}
		
		for (int i = 0; i < rewardDataAreaWidgets.Length; i++)
		{
			rewardDataAreaWidgets[i].alpha = 0f;
		}
		
		for (int i = 0; i < remainTimeAreaWidgets.Length; i++)
		{
			remainTimeAreaWidgets[i].alpha = 0f;
		}
		
		// SetStartEventRator later moves buttonAreaGameobj 300 units up from buttonArea's
		// position, undoing this offset.
		buttonArea.localPosition += new Vector3(0f, -300f, 0f);

		// The emblem starts at zero scale and centred, so the later scale tween makes it grow in.
		winSprite.cachedTransform.localScale = new Vector3(0f, 0f, 0f);
		winSprite.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);

		// Kept in a field because SetStartEventRator reads giant_no and giant_now_hp from it.
		giantInfoNode = SingleInstance<PlayGameManager>.Instance.jsonNode["User"]["BattleGiant"];
		
		int giantNo = giantInfoNode["giant_no"].AsInt;

        SingleInstance<SpineManager>.Instance.ChangeSpine(giantSkeleton, CommonNew.StrBuilder.AppendFormat("GiantIlustData_{0}", giantNo).ToString(), "GiantIlustSkeletonData", null);
        giantSkeleton.state.SetAnimation(0, "play", false);
		// One above the current popup depth, so the Spine renderer draws over the popup.
		giantSkeleton.cachedRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 1;

		Transform giantTransform = giantSkeleton.cachedTransform;
		giantTransform.localScale = new Vector3(0.4f, 0.4f, 1f);
		giantTransform.localPosition = new Vector3(0f, -400f, 0f);

		// giant_time is on the same scale as NowTime, so the difference is the seconds remaining,
		// e.g. 5000 - 4000 = 1000.
		double giantTime = giantInfoNode["giant_time"].AsDouble;
		giantTime -= SingleInstance<GameManager>.Instance.NowTime;
		StartCoroutine(TimeCoroutine(giantTime));

		if (isWinBattle == false)
		{
			rewardAreaObject.SetActive(false);
		}
	}

	/// <summary>
	/// iTween calls this when the emblem's 1.5x scale finishes. The shrink back to 1 starts at
	/// once, and the move up to y=300 waits 0.5 s.
	/// </summary>
	private void WinToBigComplete()
	{
		{
			Hashtable rotateHash1 = new Hashtable();
			rotateHash1.Add("looptype", iTween.LoopType.none);
			rotateHash1.Add("islocal", true);
			rotateHash1.Add("easetype", iTween.EaseType.easeInOutQuart);
			rotateHash1.Add("time", 0.5f);
			rotateHash1.Add("delay", 0.5f);
			rotateHash1.Add("ignoretimescale", true);
			rotateHash1.Add("position", new Vector3(0f, 300f, 0f));
			iTween.MoveTo(winSprite.cachedGameObject, rotateHash1);
		}
		
		{
			Hashtable rotateHash2 = new Hashtable();
			rotateHash2.Add("looptype", iTween.LoopType.none);
			rotateHash2.Add("islocal", true);
			rotateHash2.Add("easetype", iTween.EaseType.easeOutBack);
			rotateHash2.Add("delay", 0);
			rotateHash2.Add("time", 0.5f);
			rotateHash2.Add("scale", new Vector3(1f, 1f, 1f));
			iTween.ScaleTo(winSprite.cachedGameObject, rotateHash2);
		}
	}

	/// <summary>
	/// Raises alpha from 0 to 1 with a sine ease-out. With a 0.5 s duration, at 0.25 s t =
	/// sin(pi/4) ≈ 0.71. The last frame clamps the time so alpha ends at exactly 1.
	/// </summary>
	private IEnumerator TargetWigetsFadeInRator(UIWidget[] targetWigets, float duration)
	{
		float lerpTime = duration;
		float currentLerpTime = 0f;
		
		while (true)
		{
			bool isFinish = false;
			
			currentLerpTime += Time.deltaTime;
			
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			
			float t = currentLerpTime / lerpTime;
			
			t = Mathf.Sin (t * Mathf.PI * 0.5f);
			
			float toAlpha = Mathf.Lerp(0f, 1f, t);
			
			for (int i = 0; i < targetWigets.Length; i++)
			{
				targetWigets[i].alpha = toAlpha;
			}
			
			if (isFinish == true)
			{
				break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Each 0.02 s step uses the largest of 10,000,000 down to 10 that keeps the value strictly
	/// short of endValue, otherwise 1. For 5000 down to 2300 that gives two steps of 1000, six of
	/// 100, nine of 10 and ten of 1: 27 steps, about 0.54 s.
	/// </summary>
	private IEnumerator ValueCountRator(UILabel targetLabel, string strFormat, int startValue, int endValue)
	{
		// Equal values write the final text once, with no wait.
		if (startValue == endValue)
		{
            targetLabel.text = CommonNew.StrBuilder.AppendFormat(strFormat, endValue).ToString();
        }
		else
		{
			bool isIncrease = false;
			if (startValue < endValue)
			{
				isIncrease = true;
			}
			
			int checkGold = startValue;
			
			while (true)
			{
				if (checkGold == endValue)
				{
					break;
				}
				
				if (isIncrease == true)
				{
					if (checkGold + 10000000 < endValue)
					{
						checkGold += 10000000;
					}
					else if (checkGold + 1000000 < endValue)
					{
						checkGold += 1000000;
					}
					else if (checkGold + 100000 < endValue)
					{
						checkGold += 100000;
					}
					else if (checkGold + 10000 < endValue)
					{
						checkGold += 10000;
					}
					else if (checkGold + 1000 < endValue)
					{
						checkGold += 1000;
					}
					else if (checkGold + 100 < endValue)
					{
						checkGold += 100;
					}
					else if (checkGold + 10 < endValue)
					{
						checkGold += 10;
					}
					else
					{
						checkGold += 1;
					}
					
				}
				else
				{
					if (checkGold - 10000000 > endValue)
					{
						checkGold -= 10000000;
					}
					else if (checkGold - 1000000 > endValue)
					{
						checkGold -= 1000000;
					}
					else if (checkGold - 100000 > endValue)
					{
						checkGold -= 100000;
					}
					else if (checkGold - 10000 > endValue)
					{
						checkGold -= 10000;
					}
					else if (checkGold - 1000 > endValue)
					{
						checkGold -= 1000;
					}
					else if (checkGold - 100 > endValue)
					{
						checkGold -= 100;
					}
					else if (checkGold - 10 > endValue)
					{
						checkGold -= 10;
					}
					else
					{
						checkGold -= 1;
					}
					
				}
				
                targetLabel.text = CommonNew.StrBuilder.AppendFormat(strFormat, checkGold).ToString();
                
                yield return new WaitForSeconds(0.02f);
			}
		}
	}
	
	/// <summary>
	/// Uses the same sine ease-out as the fade, applied to fillAmount between the two given values.
	/// </summary>
	private IEnumerator SpriteAmountRator(UISprite targetWiget, float startAmount, float toAmount, float duration)
	{
		float lerpTime = duration;
		float currentLerpTime = 0f;
		
		while (true)
		{
			bool isFinish = false;
			
			currentLerpTime += Time.deltaTime;
			
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			
			float t = currentLerpTime / lerpTime;
			
			t = Mathf.Sin (t * Mathf.PI * 0.5f);
			
			float toValue = Mathf.Lerp(startAmount, toAmount, t);
			
			targetWiget.fillAmount = toValue;
			
			if (isFinish == true)
			{
				break;
			}
			
			yield return null;
		}
	}
	
	private IEnumerator SetStartEventRator()
	{
		float delayActionArea = 0.5f;
		
		int giantNo = giantInfoNode["giant_no"].AsInt;
		int giantCreatureNo = giantInfoNode["creature_no"].AsInt;
		int giantNowHp = giantInfoNode["giant_now_hp"].AsInt;
		int giantBattlePoint = giantInfoNode["giant_battle_point"].AsInt;
		
		CreatureBasic giantMonsterInfo = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0)[0];
		
		Giant monsterGiant = new Giant(giantNo);
		
		giantTitleLabel.text = monsterGiant.GiantTitle;
		giantNameLabel.text = monsterGiant.GiantName;
		
		string resultAtlas = "UI_BattleResultPopup_Win_Atlas";
		string strImage = "win";
		
		// A loss swaps in the lose atlas and sprite; the animation below is the same either way.
		if (isWinBattle == false)
		{
			resultAtlas = "UI_BattleResultPopup_Lose_Atlas";
			strImage = "lose";
		}
		
		UIAtlas atlas = AssetBundleManager.Instance.getBundleObjectForGameObject<UIAtlas>(resultAtlas, resultAtlas, true);
		
		winSprite.atlas = atlas;
		winSprite.spriteName = strImage;
		// Multiplying by 1 and rounding up leaves the native size unchanged. The next two lines
		// shrink it to 80%, truncated: 301 wide becomes 240.
		winSprite.MakePixelPerfect();
		winSprite.width = Mathf.CeilToInt(winSprite.width * 1f);
		winSprite.height = Mathf.CeilToInt(winSprite.height * 1f);
		winSprite.width = (int)(winSprite.width * 0.8f);
		winSprite.height = (int)(winSprite.height * 0.8f);

		{
			// Spins three full turns while growing to 1.5x. When the scale ends, WinToBigComplete
			// runs on this popup's object.
			Hashtable rotateHash1 = new Hashtable();
			rotateHash1.Add("looptype", iTween.LoopType.none);
			rotateHash1.Add("islocal", true);
			rotateHash1.Add("easetype", iTween.EaseType.easeOutBack);
			rotateHash1.Add("time", 0.5f);
			rotateHash1.Add("rotation", new Vector3(0f, 0f, 1080f));
			iTween.RotateTo(winSprite.cachedGameObject, rotateHash1);
		}
		
		{
			Hashtable scaleHash1 = new Hashtable ();
			scaleHash1.Add("looptype", iTween.LoopType.none);
			scaleHash1.Add("islocal", true);
			scaleHash1.Add("easetype", iTween.EaseType.easeOutBack);
			scaleHash1.Add("delay", 0);
			scaleHash1.Add("time", 0.5f);
			scaleHash1.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
			scaleHash1.Add("oncompletetarget", gameObject);
			scaleHash1.Add("oncomplete", "WinToBigComplete");
			iTween.ScaleTo(winSprite.cachedGameObject, scaleHash1);
		}
		
		// This 2 s wait covers the emblem tweens before the HP area appears.
		yield return new WaitForSeconds(2f);

		CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0)[0];

		int giantStartHp = giantCreature.ability.mAbility.nStartHp;
		int giantMaxHp = giantCreature.battleOrigin.hpTotal;
		
		// A start HP of -1 is treated as starting at full HP.
		if (giantStartHp == -1)
		{
			giantStartHp = giantMaxHp;
		}
		
		giantHpLeftLabel.text = giantStartHp.ToString();
		giantHpRightLabel.text = giantMaxHp.ToString();
		
		// Fractions of max HP for the bar, e.g. 8000/10000 = 0.8 falling to 2000/10000 = 0.2.
		float startAmount = (float)giantStartHp / (float)giantMaxHp;
		float endAmount = (float)giantNowHp / (float)giantCreature.battleOrigin.hpTotal;
		giantHpSprite.fillAmount = startAmount;

        Debug.Log("startAmount = " + startAmount + ", endAmount = " + endAmount + ", giantStartHp = " + giantStartHp + ", giantMaxHp = " + giantMaxHp);
		
		StartCoroutine(TargetWigetsFadeInRator(hpAreaWidgets, 0.5f));
		
		// Waits out the 0.5 s fade. Then the 1 s bar drain and the step counter run at the same
		// time, each at its own pace.
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(SpriteAmountRator(giantHpSprite, startAmount, endAmount, 1f));
		
		StartCoroutine(ValueCountRator(giantHpLeftLabel, "{0}", giantStartHp, giantNowHp));

		if (isWinBattle == true)
		{
			StartCoroutine(TargetWigetsFadeInRator(rewardDataAreaWidgets, 0.5f));

			// The rewards shown are the recorded ChangeValue of giant points and garnets.
			int changeGiantPoint = AccountManager.Instance.Player.GiantPoint.ChangeValue;
			int changeGarnetPoint = AccountManager.Instance.Player.Garnet.ChangeValue;

			rewardGiantValueLabel.text = changeGiantPoint.ToString();
			rewardGarnetValueLabel.text = changeGarnetPoint.ToString();

			// Each icon is placed 40 units right of its label's position; the garnet icon is also
			// 5 units higher.
			Vector3 giantMovePos = rewardGiantValueLabel.cachedTransform.localPosition;
			giantMovePos.x += 40;

			rewardGiantValueSprite.cachedTransform.localPosition = giantMovePos;

			Vector3 garnetMovePos = rewardGarnetValueLabel.cachedTransform.localPosition;
			garnetMovePos.x += 40;
			garnetMovePos.y += 5;
			
			rewardGarnetValueSprite.cachedTransform.localPosition = garnetMovePos;
		}
		
		yield return new WaitForSeconds(delayActionArea);

        // On a win, retry is hidden and exit moves to the centre.
        if (isWinBattle == true)
        {
            retryButton.cachedGameObject.SetActive(false);
            exitButton.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
        }

        {
            // Slides the buttons 300 units up over 1 s, back from the offset set in initWigets.
            Hashtable moveHash = new Hashtable();
            moveHash.Add("looptype", iTween.LoopType.none);
            moveHash.Add("islocal", true);
            moveHash.Add("easetype", iTween.EaseType.easeInOutQuart);
            moveHash.Add("time", 1f);
            moveHash.Add("position", buttonArea.localPosition + new Vector3(0f, 300f, 0f));
            iTween.MoveTo(buttonAreaGameobj, moveHash);
        }

		yield return null;
	}
}
