/*
 * Counts a battle time limit down each frame, holding still while BattleDataManager reports
 * IsAllStop, and shows it as mm:ss. setTime resets the count, and startTimer restarts the
 * countdown. At zero the timer sets IsTimeOver, tells BattleStageManager and asks the scene
 * control to end the battle as if all allies were dead.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 전투 제한시간. 시간이 다 되면 전투를 멈추고 (아군이 남아 있어도) 전투를 끝낸다
/// </summary>
public class BattleTimer : Common_Cached
{
	public UILabel timeLabel;

	private int totalTime = 180;
	/// <summary>
	/// The default matches totalTime: 180 seconds shows as 03:00.
	/// </summary>
	private float timeLeft = 180f;
	private bool isTimeOver;

	public int TotalTime
	{
		get { return totalTime; }
	}

	public int NowTimeLeft
	{
		// Rounded up, so 0.2 seconds left still shows 00:01; 00:00 appears only at zero.
		get { return Mathf.CeilToInt(timeLeft); }
	}

	public bool IsTimeOver
	{
		get { return isTimeOver; }
	}

	public void setTime(int min, int sec)
	{
		totalTime = min * 60 + sec;
		timeLeft = totalTime;
		isTimeOver = false;
		UpdateLabel();
	}

	public void startTimer()
	{
		isTimeOver = false;
		// Stopping first keeps only one countdown running when startTimer is called again.
		StopCoroutine("TimerRator");
		StartCoroutine("TimerRator");
	}

	public void setStop()
	{
		StopCoroutine("TimerRator");
	}

	IEnumerator TimerRator()
	{
		while (timeLeft > 0f)
		{
			if (!SingleInstance<BattleDataManager>.Instance.IsAllStop)   // 일시정지 중에는 멈춘다
				timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
			UpdateLabel();
			yield return null;
		}
		isTimeOver = true;
		SingleInstance<BattleStageManager>.Instance.TimeOverBattleStatus();
		SceneControl sceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();
		if (sceneControl != null)
			sceneControl.requestAlianceAllDead();
	}

	void UpdateLabel()
	{
		if (timeLabel != null)
			timeLabel.text = string.Format("{0:00}:{1:00}", NowTimeLeft / 60, NowTimeLeft % 60);
	}
}
