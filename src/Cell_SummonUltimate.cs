/*
 * Shows an event summon button only while the game clock lies between a start and an end offset
 * and the player has the feature enabled. onInit turns two JSON dates from client data into
 * seconds relative to the game's current date, wires the click and spawns a particle under the
 * particle panel; onStart then copies the panel's sorting order onto it. onEnter starts a routine
 * that rechecks visibility every second. A click opens a confirm popup whose callback rechecks the
 * window before calling the server, and an error or a closed window shows an event-ended message.
 */
using System.Collections;
using UnityEngine;

public class Cell_SummonUltimate : Common_Init
{
	public UIButton Button;
	public UIPanel ParticlePanel;
	private ParticleControl SummonParticle;
	/// <summary>
	/// Seconds from GameManager.NowDate, e.g. an event starting 30 minutes after NowDate gives
	/// 1800. With no client data both stay 0, so IsActive is false for every time.
	/// </summary>
	private double StartTime;
	private double EndTime;

	private bool IsActive
	{
		get
		{
			double Time = SingleInstance<GameManager>.Instance.NowTime;
			return Time > StartTime && Time < EndTime;
		}
	}

	protected override void onInit()
	{
		base.onInit();
		string InfoStr = SingleInstance<ClientDataManager>.Instance.getClientData("UltimateSummonEventDate");
		if (!string.IsNullOrEmpty(InfoStr))
		{
			var DateDataList = SimpleJSON.JSON.Parse(InfoStr);
			System.DateTime EventStart = System.Convert.ToDateTime(DateDataList[0].Value);
			StartTime = (EventStart.ToLocalTime() - SingleInstance<GameManager>.Instance.NowDate).TotalSeconds;
			System.DateTime EventEnd = System.Convert.ToDateTime(DateDataList[1].Value);
			EndTime = (EventEnd.ToLocalTime() - SingleInstance<GameManager>.Instance.NowDate).TotalSeconds;
		}

		EventDelegate OnClickEvent = new EventDelegate();
		OnClickEvent.Set(this, "onClickBtn");
		Button.onClick.Add(OnClickEvent);
		cachedGameObject.SetActive(MonoSingleInstance<AccountManager>.Instance.Player.IsEnableUltimateSummon);
		GameObject Particle = Resources.Load("Prefabs/Particle/UltimateSummonParticle") as GameObject;
		SummonParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, Particle).GetComponent<ParticleControl>();
	}

	protected override void onStart()
	{
		base.onStart();
		// Set here rather than in onInit so the particle created there draws on the panel's
		// sorting layer.
		SummonParticle.cachedRenderer.sortingOrder = ParticlePanel.sortingOrder;
	}

	protected override void onEnter()
	{
		base.onEnter();
		StartCoroutine("ActiveRoutine");
		if (cachedGameObject.activeSelf)
		{
			// Stop before Play restarts the effect from its beginning on each entry.
			SummonParticle.Stop();
			SummonParticle.Play();
		}
	}

	IEnumerator ActiveRoutine()
	{
		while (true)
		{
			cachedGameObject.SetActive(IsActive && MonoSingleInstance<AccountManager>.Instance.Player.IsEnableUltimateSummon);
			yield return new WaitForSeconds(1);
		}
	}

	void onClickBtn()
	{
		PopupInstance<Popup_Confirm>.Show().setPopupConfirm(null, Color.white, SingleInstance<StringManager>.Instance.getString("UltimateSummonMessage"), SingleInstance<StringManager>.Instance.getString("SummonPull"), RequestSummon);
	}

	void RequestSummon()
	{
		// Rechecked because the window may have closed while the confirm popup was open.
		if (IsActive)
			SingleInstance<NetworkManager>.Instance.requestApi("game_event/event_ultimate_summon.php", null, ResponseSummon, Popup_Loading.LoadingType.Basic);
		else
			EventEnd();
	}

	void ResponseSummon(SimpleJSON.JSONNode data)
	{
		if (data["error"] != null)
		{
			EventEnd();
			return;
		}
		int CreatureNo = data["summon_creature"].AsInt;
		Ability SummonAbility = new Ability(CreatureNo);
		PopupInstance<Popup_SummonUltimate>.Show().setReward(SummonAbility);
	}

	void EventEnd()
	{
		PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UltimateSummonEventEnd"));
	}
}
