/*
 * Shows a giant's details popup in which the player picks one of the giant's stat cells, raises
 * its level locally, and pays in giant pieces only when leaving. Assigning UserGiant fills the
 * labels, both spines and the background, records the five starting levels and selects the first
 * cell; it relies on onInit having already filled GiantSkillInfo. Each level-up click checks the
 * cap and the running cost AllPrice, raises the level on the Giant object, refreshes the info
 * panel, and flies a particle to the giant that makes it flash white. On exit, any changed levels
 * are posted to the server and the popup closes in the response; while tutorial 7 runs, each click
 * is posted at once instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;

public class Popup_GiantInfo : PopupInstance<Popup_GiantInfo>
{
	/// <summary>
	/// Sets the popup settings shared by this type before first use: a background that does not
	/// close the popup when touched, touch blocking, and the prefab path to load.
	/// </summary>
	static Popup_GiantInfo()
	{
		PopupInstance<Popup_GiantInfo>._IsBg = true;
		PopupInstance<Popup_GiantInfo>._IsBgExit = false;
		PopupInstance<Popup_GiantInfo>._IsPreventTouch = true;
		PopupInstance<Popup_GiantInfo>._PopupName = "Prefabs/UI/Popup/Popup_GiantInfo/Popup_GiantInfo";
	}
	/// <summary>
	/// Assigning a giant resets the pending cost and records every level as its starting point, so
	/// exit only sends what changes after this. A null value is stored but leaves the previous
	/// texts and spines on screen.
	/// </summary>
	public Giant UserGiant
	{
		get
		{
			return this._UserGiant;
		}
		set
		{
			this._UserGiant = value;
			this.AllPrice = 0f;
			if (this.UserGiant != null)
			{
				this.GiantTitleLabel.text = this.UserGiant.GiantTitle;
				this.GiantNameLabel.text = this.UserGiant.GiantName;
				this.GiantStoryLabel.text = this.UserGiant.GiantComment;
				// These snapshots are what RequestGiantLevelUp compares against to decide which
				// levels to send.
				this.PassiveOriginLevel = this.UserGiant.GiantPassiveLevel;
				this.SkillOriginLevel = this.UserGiant.GiantSkillLevel;
				this.TimeOriginLevel = this.UserGiant.UserGiantSummonTimeLevel;
				this.GaugeOriginLevel = this.UserGiant.UserGiantGaugeLevel;
				this.BattlePointOriginLevel = this.UserGiant.UserGiantBattlePointLevel;
				SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(this.Spine, this.UserGiant.UserCreature);
				// The atlas name serves as both bundle and asset name, e.g. GiantNo 2 gives
				// "UI_GiantInfo_Bg2_Atlas".
				string str = CommonNew.StrBuilder.AppendFormat("UI_GiantInfo_Bg{0}_Atlas", this.UserGiant.GiantNo).ToString();
				this.BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(str, str, true, false);
				// Cell index i is cast to the skill-type enum, so the child order found in onInit
				// decides which stat each cell shows.
				for (int i = 0; i < this.GiantSkillInfo.Length; i++)
				{
					this.GiantSkillInfo[i].setGiantSkill(this.UserGiant, (Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE)i);
				}
				// Only giants 1 to 3 get a set position; any other number keeps the spine where it
				// already is.
				switch (this.UserGiant.GiantNo)
				{
				case 1:
					this.Spine.cachedTransform.localPosition = new Vector3(-300f, -260f, 0f);
					break;
				case 2:
					this.Spine.cachedTransform.localPosition = new Vector3(-300f, -200f, 0f);
					break;
				case 3:
					this.Spine.cachedTransform.localPosition = new Vector3(-300f, -200f, 0f);
					break;
				}
				this.SkillUpgrade.cachedGameObject.SetActive(this.UserGiant.IsEnableGiant);
				this.SkillUpgradePrice.cachedGameObject.SetActive(this.UserGiant.IsEnableGiant);
				// The handler restarts the looping idle_battle animation when an "actFinish" event
				// arrives and forwards sound events.
				this.Spine.state.Event += new Spine.AnimationState.EventDelegate(this.EvetSpineAnimation);
				this.Spine.state.SetAnimation(0, "idle_battle", true);
				SingleInstance<SpineManager>.Instance.ChangeSpine(this.GiantminiSpine, CommonNew.StrBuilder.AppendFormat("GiantMinimiData_{0}", this.UserGiant.UserCreature.mInfo.CharNo).ToString(), "SkeletonData", null);
				this.GiantminiSpine.state.SetAnimation(0, "idle", true);
				// Selecting the first cell places the arrow and fills the info panel, including
				// the price that the first level-up click will charge.
				this.onClickGiantSkill(this.GiantSkillInfo[0]);
			}
		}
	}
	protected override void onInit()
	{
		base.onInit();
		this.IsAnimating = false;
		this.GiantStoryTween = this.GiantStoryWidget.GetComponent<TweenAlpha>();
		this.GiantStoryTouchWidget = this.GiantStoryTouchTween.GetComponent<UIWidget>();
		this.SkillUpgradeParticleList = new List<ParticleControl>();
		EventDelegate item = new EventDelegate();
		item.Set(this, "onClickStory");
		this.GiantStoryButton.onClick.Add(item);
		EventDelegate item2 = new EventDelegate();
		item2.Set(this, "onFinishStory");
		this.GiantStoryTouchTween.SetOnFinished(item2);
		// The cells are found once here; their order fixes each cell's skill type and therefore
		// the JSON keys sent on level-up.
		this.GiantSkillInfo = base.GetComponentsInChildren<Cell_GiantInfoSkillInfo>();
		for (int i = 0; i < this.GiantSkillInfo.Length; i++)
		{
			EventDelegate item3 = new EventDelegate();
			item3.Set(this, "onClickGiantSkill");
			// Storing the cell as the delegate parameter makes onClickGiantSkill receive the cell
			// that was clicked.
			item3.parameters[0].value = this.GiantSkillInfo[i];
			this.GiantSkillInfo[i].Button.onClick.Add(item3);
		}
		EventDelegate item4 = new EventDelegate();
		item4.Set(this, "onClickGiantSkillLevelUp");
		this.SkillUpgrade.onClick.Add(item4);
		GameObject original = Resources.Load("Prefabs/Particle/GiantSkillUpgradeParticle") as GameObject;
		// A fixed pool of 20 particles; UpdateSkillLevel takes the first inactive one, so while
		// all 20 are in flight a level-up plays no particle.
		for (int j = 0; j < 20; j++)
		{
			ParticleControl component = NGUITools.AddChild(this.EffectPanel.cachedGameObject, original).GetComponent<ParticleControl>();
			this.SkillUpgradeParticleList.Add(component);
		}
	}
	protected override void UIUpdate()
	{
		base.UIUpdate();
		// The level cap is reread on each refresh; int.Parse throws if the client value is not an
		// integer.
		this.SkillMaxUpgradeLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantSkillMaxUpgrade"));
		// Returns the story panel to its hidden state so the next story click fades it in.
		this.ResetStoryView();
		this.popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Giant"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]
		{
			Item.ENUM_ITEM_BUY_TYPE.GOLD,
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE
		});
		this.HideUI();
		for (int i = 0; i < this.SkillUpgradeParticleList.Count; i++)
		{
			this.SkillUpgradeParticleList[i].Stop();
			this.SkillUpgradeParticleList[i].SetSortingOrder(this.EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			for (int j = 0; j < this.SkillUpgradeParticleList[i].control.Length; j++)
			{
				// Every particle system in the pool gets a 0.2 second start lifetime, keeping each
				// burst short.
				this.SkillUpgradeParticleList[i].control[j].GetComponent<ParticleSystem>().startLifetime = 0.2f;
			}
		}
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}
	/// <summary>
	/// Spine event handler: an event whose text contains "sound" is passed whole to the sound
	/// manager with the character number; an event named exactly "actFinish" puts track 0 back on
	/// the looping idle_battle animation.
	/// </summary>
	private void EvetSpineAnimation(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		string strEvent = e.ToString();
		if (strEvent.Contains("sound"))
		{
			string[] array = strEvent.Split(new char[]
			{
				'/'
			});
			SingleInstance<SoundManager>.Instance.playSoundEvent(this.UserGiant.UserCreature.mInfo.CharNo, strEvent, null, true);
		}
		else
		{
			string text = e.ToString();
			if (text != null && text == "actFinish")
			{
				this.Spine.state.SetAnimation(0, "idle_battle", true);
			}
		}
	}
	/// <summary>
	/// Toggles the story text. IsAnimating blocks further clicks until the touch tween finishes and
	/// onFinishStory clears it. With the story hidden (alpha 0) it fades in over 0.5 s while the
	/// touch cue fades out, and the giant dims to alpha 0.2; otherwise both reverse and the giant
	/// returns to alpha 1.
	/// </summary>
	private void onClickStory()
	{
		if (this.IsAnimating)
		{
			return;
		}
		this.IsAnimating = true;
		float endValue = 0f;
		if (this.GiantStoryTween.value == 0f)
		{
			this.GiantStoryTween.ResetToBeginning();
			this.GiantStoryTween.from = 0f;
			this.GiantStoryTween.to = 1f;
			this.GiantStoryTween.duration = 0.5f;
			this.GiantStoryTouchTween.ResetToBeginning();
			this.GiantStoryTouchTween.from = 1f;
			this.GiantStoryTouchTween.to = 0f;
			this.GiantStoryTouchTween.duration = 0.5f;
			endValue = 0.2f;
		}
		else
		{
			this.GiantStoryTouchTween.ResetToBeginning();
			this.GiantStoryTouchTween.from = 0f;
			this.GiantStoryTouchTween.to = 1f;
			this.GiantStoryTouchTween.duration = 0.5f;
			this.GiantStoryTween.ResetToBeginning();
			this.GiantStoryTween.from = 1f;
			this.GiantStoryTween.to = 0f;
			this.GiantStoryTween.duration = 0.5f;
			endValue = 1f;
		}
		this.GiantStoryTouchTween.Play();
		this.GiantStoryTween.Play();
		// Started by name so that onFinishStory can stop it with StopCoroutine by the same name.
		base.StartCoroutine("SpineAlphaRoutine", endValue);
	}
	/// <summary>
	/// Each frame sets the giant's alpha between its value at start and EndValue by the story
	/// tween's factor; e.g. start 1, end 0.2, factor 0.5 gives 0.6. It loops until stopped by name.
	/// </summary>
	private IEnumerator SpineAlphaRoutine(float EndValue)
	{
		float StartValue = this.Spine.skeleton.a;
		float Range = EndValue - this.Spine.skeleton.a;
		for (;;)
		{
			Debug.Log(this.GiantStoryTween.tweenFactor);
			this.Spine.skeleton.SetColor(new Color(1f, 1f, 1f, StartValue + Range * this.GiantStoryTween.tweenFactor));
			yield return null;
		}
	}
	/// <summary>
	/// Runs when the touch tween ends; since both tweens last 0.5 s, the story fade is also done at
	/// this point.
	/// </summary>
	private void onFinishStory()
	{
		this.IsAnimating = false;
		base.StopCoroutine("SpineAlphaRoutine");
	}
	/// <summary>
	/// Forces the hidden-story state: story alpha 0, touch cue alpha 1, both tweens disabled and
	/// the giant fully opaque, so onClickStory's value == 0 test takes the fade-in branch.
	/// </summary>
	private void ResetStoryView()
	{
		this.IsAnimating = false;
		this.GiantStoryScroll.ResetPosition();
		this.GiantStoryTouchTween.ResetToBeginning();
		this.GiantStoryTween.ResetToBeginning();
		this.GiantStoryTween.enabled = false;
		this.GiantStoryTouchTween.enabled = false;
		this.GiantStoryTouchTween.value = 1f;
		this.GiantStoryTween.value = 0f;
		this.GiantStoryTween.from = 0f;
		this.Spine.skeleton.SetColor(new Color(1f, 1f, 1f, 1f));
	}
	/// <summary>
	/// Moves the arrow under the clicked cell and splits the bar around it: num is the cell's x
	/// minus 360, the left part is 264 + num wide and the right part |num - 264|. E.g. a cell at x
	/// 400 gives num 40, widths 304 and 224, which add to 528 while num stays between -264 and 264.
	/// </summary>
	private void onClickGiantSkill(Cell_GiantInfoSkillInfo cell)
	{
		this.SelectedSkillInfo = cell;
		float num = cell.cachedTransform.localPosition.x - 360f;
		this.SkillInfoArrowSprite.cachedTransform.localPosition = new Vector3(num, this.SkillInfoArrowSprite.cachedTransform.localPosition.y, 0f);
		this.SkillInfoLeftSprite.width = Mathf.CeilToInt(264f + num);
		this.SkillInfoRightSprite.width = Mathf.CeilToInt(Mathf.Abs(-264f + num));
		this.UpdateSkillInfo();
	}
	/// <summary>
	/// Level-up click, allowed only when tutorial content 7 is available. It reads the selected
	/// stat's level and refuses at or above the cap.
	/// </summary>
	private void onClickGiantSkillLevelUp()
	{
		if (SingleInstance<TutorialManager>.Instance.IsAbleContent(7, true))
		{
			int num = 0;
			switch (this.SelectedSkillInfo.SkillType)
			{
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE:
				num = this.UserGiant.GiantPassiveLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL:
				num = this.UserGiant.GiantSkillLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
				num = this.UserGiant.UserGiantSummonTimeLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
				num = this.UserGiant.UserGiantGaugeLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
				num = this.UserGiant.UserGiantBattlePointLevel;
				break;
			}
			if (this.SkillMaxUpgradeLevel <= num)
			{
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GiantInfoSkillLevelUpError"));
				return;
			}
			// During tutorial 7 the level is raised and posted at once without a resource check;
			// the cell and effects refresh in the tutorial response.
			if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(7))
			{
				this.UpgradeSkillLevel();
				this.RequestGiantLevelUp();
				return;
			}
			// The check covers the running total plus this step, e.g. AllPrice 30 and price 20
			// needs 50 giant pieces. The price is the one UpdateSkillInfo computed for the current
			// level before this click.
			if (MonoSingleInstance<AccountManager>.Instance.checkForResource(this.SkillUpgradePrice._type, this.AllPrice + this.SkillUpgradePrice._price, true))
			{
				this.UpgradeSkillLevel();
				// The level is raised before UpdateSkillLevel so the refreshed panel shows the
				// next level's price.
				this.AllPrice += this.SkillUpgradePrice._price;
				this.UpdateSkillLevel();
			}
		}
	}
	/// <summary>
	/// Changes only the in-memory Giant; nothing reaches the server until RequestGiantLevelUp.
	/// </summary>
	private void UpgradeSkillLevel()
	{
		switch (this.SelectedSkillInfo.SkillType)
		{
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE:
			this.UserGiant.GiantPassiveLevel++;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL:
			this.UserGiant.GiantSkillLevel++;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
			this.UserGiant.UserGiantSummonTimeLevel++;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
			this.UserGiant.UserGiantGaugeLevel++;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
			this.UserGiant.UserGiantBattlePointLevel++;
			break;
		}
	}
	/// <summary>
	/// Refreshes the selected cell and info panel, then launches one free particle from the cell
	/// toward the giant, x -330 for giant 3 and -300 otherwise, over 0.3 s, calling FinishParticle
	/// on arrival.
	/// </summary>
	private void UpdateSkillLevel()
	{
		this.SelectedSkillInfo.UpdateGiantSkill();
		this.UpdateSkillInfo();
		for (int i = 0; i < this.SkillUpgradeParticleList.Count; i++)
		{
			if (!this.SkillUpgradeParticleList[i].cachedGameObject.activeSelf)
			{
				this.SkillUpgradeParticleList[i].cachedTransform.position = this.SelectedSkillInfo.cachedTransform.position;
				this.SkillUpgradeParticleList[i].Play();
				Vector3 to = new Vector3(-300f, 0f, 0f);
				int giantNo = this.UserGiant.GiantNo;
				if (giantNo == 3)
				{
					to = new Vector3(-330f, 0f, 0f);
				}
				// The curve's control point uses a random x from 0 to 19 and a y 150 to 200 above
				// the particle's start.
				StaticCoroutine.Instance.setPoinyToMove(this.SkillUpgradeParticleList[i], this.SkillUpgradeParticleList[i].cachedTransform.localPosition, to, new Vector2((float)UnityEngine.Random.Range(0, 20), this.SkillUpgradeParticleList[i].cachedTransform.localPosition.y + UnityEngine.Random.Range(150f, 200f)), 0.3f, new Action(this.FinishParticle));
				break;
			}
		}
	}
	/// <summary>
	/// Stops any running iTween on this object, then raises the giant's white value to 1 over time
	/// scaled by the distance left; e.g. from 0.4 it takes 0.15 × 0.6 = 0.09 s, so quick repeat
	/// clicks restart the flash from where it stands.
	/// </summary>
	private void FinishParticle()
	{
		iTween.Stop(this.cachedGameObject);
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.15f * (1f - this.Spine.WhiteValue));
		hashtable.Add("onupdatetarget", this.cachedGameObject);
		hashtable.Add("onupdate", "UpdateSpineUpgrade");
		hashtable.Add("oncompletetarget", this.cachedGameObject);
		hashtable.Add("oncomplete", "ReturnSpineUpgrade");
		hashtable.Add("from", this.Spine.WhiteValue);
		hashtable.Add("to", 1f);
		iTween.ValueTo(this.cachedGameObject, hashtable);
	}
	/// <summary>
	/// Called by iTween each step by name through the onupdate hashtable entry.
	/// </summary>
	private void UpdateSpineUpgrade(float Value)
	{
		this.Spine.WhiteValue = Value;
	}
	/// <summary>
	/// Second half of the flash: white fades from 1 to 0 over 0.4 s, then FinishSpineUpgrade plays
	/// the one-shot "win" animation.
	/// </summary>
	private void ReturnSpineUpgrade()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.4f);
		hashtable.Add("onupdatetarget", this.cachedGameObject);
		hashtable.Add("onupdate", "UpdateSpineUpgrade");
		hashtable.Add("oncompletetarget", this.cachedGameObject);
		hashtable.Add("oncomplete", "FinishSpineUpgrade");
		hashtable.Add("from", 1);
		hashtable.Add("to", 0);
		iTween.ValueTo(this.cachedGameObject, hashtable);
	}
	private void FinishSpineUpgrade()
	{
		this.Spine.state.SetAnimation(0, "win", false);
	}
	/// <summary>
	/// Fills the info panel for the selected stat from its current level: name, an optional
	/// cooldown line, comment and next-step price from Giant.getSkillPrice. The cooldown line shows
	/// for the active skill and for the passive only when the first passive is a PassiveStruct.
	/// </summary>
	private void UpdateSkillInfo()
	{
		int num = 0;
		switch (this.SelectedSkillInfo.SkillType)
		{
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE:
			this.GiantSkillNameLabel.text = this.UserGiant.UserCreature.mPassiveList[0].Name;
			if (this.UserGiant.UserCreature.mPassiveList[0] is PassiveStruct)
			{
				this.GiantSkillCoolDownLabel.cachedGameObject.SetActive(true);
				StringBuilder stringBuilder = CommonNew.StrBuilder;
				stringBuilder.Append("(");
				stringBuilder.Append(SingleInstance<StringManager>.Instance.getString("CoolTime"));
				stringBuilder.Append(" ");
				stringBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), ((PassiveStruct)this.UserGiant.UserCreature.mPassiveList[0]).PassiveCoolDown);
				stringBuilder.Append(")");
				this.GiantSkillCoolDownLabel.text = stringBuilder.ToString();
			}
			else
			{
				this.GiantSkillCoolDownLabel.cachedGameObject.SetActive(false);
			}
			this.GiantSkillCommentLabel.text = this.UserGiant.UserCreature.mPassiveList[0].Comment;
			num = Giant.getSkillPrice(this.UserGiant.GiantPassiveLevel);
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL:
		{
			this.GiantSkillCoolDownLabel.cachedGameObject.SetActive(true);
			this.GiantSkillNameLabel.text = this.UserGiant.UserCreature.mSkill1.Name;
			StringBuilder stringBuilder2 = CommonNew.StrBuilder;
			stringBuilder2.Append("(");
			stringBuilder2.Append(SingleInstance<StringManager>.Instance.getString("CoolTime"));
			stringBuilder2.Append(" ");
			stringBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), this.UserGiant.UserCreature.mAbility.coolDownToSkill1);
			stringBuilder2.Append(")");
			this.GiantSkillCoolDownLabel.text = stringBuilder2.ToString();
			this.GiantSkillCommentLabel.text = this.UserGiant.UserCreature.mSkill1.Comment;
			num = Giant.getSkillPrice(this.UserGiant.GiantSkillLevel);
			break;
		}
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
			this.GiantSkillNameLabel.text = SingleInstance<StringManager>.Instance.getString("GiantInfoSummonTimeName");
			this.GiantSkillCoolDownLabel.cachedGameObject.SetActive(false);
			this.GiantSkillCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GiantInfoSummonTimeComment"), this.UserGiant.GiantSummonTime).ToString();
			num = Giant.getSkillPrice(this.UserGiant.UserGiantSummonTimeLevel);
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
			this.GiantSkillNameLabel.text = SingleInstance<StringManager>.Instance.getString("GiantInfoSummonGaugeName");
			this.GiantSkillCoolDownLabel.cachedGameObject.SetActive(false);
			this.GiantSkillCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GiantInfoSummonGaugeComment"), this.UserGiant.GiantSummonGaugeReduce).ToString();
			num = Giant.getSkillPrice(this.UserGiant.UserGiantGaugeLevel);
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
			this.GiantSkillNameLabel.text = SingleInstance<StringManager>.Instance.getString("GiantInfoSummonBattlePointName");
			this.GiantSkillCoolDownLabel.cachedGameObject.SetActive(false);
			// The rate is shown as a whole percent by truncation, e.g. 0.155 becomes 15.
			this.GiantSkillCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GiantInfoSummonBattlePointComment"), (int)(this.UserGiant.GiantBattlePointRate * 100f)).ToString();
			num = Giant.getSkillPrice(this.UserGiant.UserGiantBattlePointLevel);
			break;
		}
		// Re-lays out the name row after its texts changed.
		NGUIManager.WidgetsSort(this.GiantSkillNameObj, 5f, UIWidget.Pivot.Right);
		this.SkillUpgradePrice.setPrice((float)num, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		UserResource resourceUI = GlobalNavigation.NaviObj.getResourceUI(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		if (resourceUI != null)
		{
			// A negative gap makes the giant-piece display reflect the pieces already committed to
			// unsent upgrades.
			resourceUI.ResourceGapValue = -this.AllPrice;
		}
	}
	/// <summary>
	/// With pending upgrades, the popup closes only in the server response; otherwise it closes
	/// now.
	/// </summary>
	protected override void onClickExit()
	{
		if (this.AllPrice > 0f)
		{
			this.RequestGiantLevelUp();
		}
		else
		{
			base.onClickExit();
		}
	}
	/// <summary>
	/// Builds a JSON object holding only stats whose level differs from its snapshot, keyed by the
	/// skill type's integer value as a string; e.g. a stat of type 1 raised from 3 to 5 adds key
	/// "1" with 5. It posts this with giant_no, choosing the tutorial callback while tutorial 7
	/// runs.
	/// </summary>
	private void RequestGiantLevelUp()
	{
		JSONClass jsonclass = new JSONClass();
		for (int i = 0; i < this.GiantSkillInfo.Length; i++)
		{
			int v = 0;
			switch (this.GiantSkillInfo[i].SkillType)
			{
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE:
				if (this.UserGiant.GiantPassiveLevel == this.PassiveOriginLevel)
				{
					continue;
				}
				v = this.UserGiant.GiantPassiveLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL:
				if (this.UserGiant.GiantSkillLevel == this.SkillOriginLevel)
				{
					continue;
				}
				v = this.UserGiant.GiantSkillLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
				if (this.UserGiant.UserGiantSummonTimeLevel == this.TimeOriginLevel)
				{
					continue;
				}
				v = this.UserGiant.UserGiantSummonTimeLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
				if (this.UserGiant.UserGiantGaugeLevel == this.GaugeOriginLevel)
				{
					continue;
				}
				v = this.UserGiant.UserGiantGaugeLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
				if (this.UserGiant.UserGiantBattlePointLevel == this.BattlePointOriginLevel)
				{
					continue;
				}
				v = this.UserGiant.UserGiantBattlePointLevel;
				break;
			}
			jsonclass.Add(((int)this.GiantSkillInfo[i].SkillType).ToString(), new JSONData(v));
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("giant_no", this.UserGiant.GiantNo.ToString());
		dictionary.Add("giant_skill_level", jsonclass.ToString());
		Action<JSONNode> action = null;
		if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(7))
		{
			action = new Action<JSONNode>(this.ResponseGiantLevelUpTutorial);
		}
		else
		{
			action = new Action<JSONNode>(this.ResponseGiantLevelUp);
		}
		SingleInstance<NetworkManager>.Instance.requestApi("game_giant/giant_level_up.php", dictionary, action, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
	}
	/// <summary>
	/// Closes the popup and clears the pending-cost gap on the giant-piece display.
	/// </summary>
	private void ResponseGiantLevelUp(JSONNode data)
	{
		base.onClickExit();
		UserResource resourceUI = GlobalNavigation.NaviObj.getResourceUI(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		if (resourceUI != null)
		{
			resourceUI.ResourceGapValue = 0f;
		}
	}
	/// <summary>
	/// Tutorial clicks skip UpdateSkillLevel, so the cell, panel and particle refresh here before
	/// the tutorial advances.
	/// </summary>
	private void ResponseGiantLevelUpTutorial(JSONNode data)
	{
		this.UpdateSkillLevel();
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}
	public UILabel GiantTitleLabel;
	public UILabel GiantNameLabel;
	public UILabel GiantStoryLabel;
	public UIWidget GiantStoryWidget;
	/// <summary>
	/// Taken from GiantStoryWidget in onInit; its value of 0 marks the story as hidden.
	/// </summary>
	private TweenAlpha GiantStoryTween;
	public TweenAlpha GiantStoryTouchTween;
	public UIButton GiantStoryButton;
	private UIWidget GiantStoryTouchWidget;
	private Cell_GiantInfoSkillInfo[] GiantSkillInfo;
	public SkeletonAnimation Spine;
	public SkeletonAnimation GiantminiSpine;
	public UIPanel UIParent;
	public UISprite BgSprite;
	public UIPanel EffectPanel;
	/// <summary>
	/// True while a story fade runs; blocks new story clicks.
	/// </summary>
	private bool IsAnimating;
	private Giant _UserGiant;
	public UISprite SkillInfoLeftSprite;
	public UISprite SkillInfoRightSprite;
	public UISprite SkillInfoArrowSprite;
	public GameObject GiantSkillNameObj;
	public UILabel GiantSkillNameLabel;
	public UILabel GiantSkillCoolDownLabel;
	public UILabel GiantSkillCommentLabel;
	public UIButton SkillUpgrade;
	public CommonPrice SkillUpgradePrice;
	/// <summary>
	/// Highest level any stat may reach, loaded in UIUpdate.
	/// </summary>
	private int SkillMaxUpgradeLevel;
	private Cell_GiantInfoSkillInfo SelectedSkillInfo;
	private List<ParticleControl> SkillUpgradeParticleList;
	public UIScrollView GiantStoryScroll;
	/// <summary>
	/// Sum of prices for upgrades made since the giant was set and not yet posted.
	/// </summary>
	private float AllPrice;
	/// <summary>
	/// Starting levels recorded when UserGiant is assigned; compared in RequestGiantLevelUp.
	/// </summary>
	private int PassiveOriginLevel;
	private int SkillOriginLevel;
	private int TimeOriginLevel;
	private int GaugeOriginLevel;
	private int BattlePointOriginLevel;
}
