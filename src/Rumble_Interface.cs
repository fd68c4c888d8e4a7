/*
 * Shows a rumble battle's live creature count for each side and the elapsed time.
 * SetRumbleInterfaceSetting stores the two teams, StartRumbleBattleTimer runs a per-frame
 * coroutine that updates the clock and both counts, and StopAllRutines ends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 난투장 인터페이스 : 양쪽에 남은 크리처 수와 전투 시간
/// </summary>
public class Rumble_Interface : Common_Cached
{
	public UILabel alianceCountLabel;
	public UILabel enemyCountLabel;
	public UILabel timerLabel;

	private List<CreatureBasic> alianceList = new List<CreatureBasic>();
	private List<CreatureBasic> enemyList = new List<CreatureBasic>();
	private float battleTimer;

	public int AlianceLiveCount
	{
		// Recounted on every read, leaving out null entries and dead creatures.
		get { return alianceList.FindAll(target => target != null && !target.IsDead).Count; }
	}

	public int EnemyLiveCount
	{
		get { return enemyList.FindAll(target => target != null && !target.IsDead).Count; }
	}

	public void SetRumbleInterfaceSetting(List<CreatureBasic> aliances, List<CreatureBasic> enemies)
	{
		// The lists are copied, so later changes to the caller's lists are not seen; a null team
		// counts as zero.
		alianceList.Clear();
		enemyList.Clear();
		if (aliances != null)
			alianceList.AddRange(aliances);
		if (enemies != null)
			enemyList.AddRange(enemies);
		UpdateCountLabels();
	}

	public void StartRumbleBattleTimer()
	{
		battleTimer = 0f;
		// The coroutine is started by name so StopCoroutine can find it by name, and a restart
		// resets the clock to zero.
		StopCoroutine("RumbleBattleRator");
		StartCoroutine("RumbleBattleRator");
	}

	IEnumerator RumbleBattleRator()
	{
		// The loop runs each frame until the coroutine is stopped.
		while (true)
		{
			battleTimer += Time.deltaTime;
			if (timerLabel != null)
				timerLabel.text = string.Format("{0:00}:{1:00}", (int)battleTimer / 60, (int)battleTimer % 60);
			UpdateCountLabels();
			yield return null;
		}
	}

	void UpdateCountLabels()
	{
		if (alianceCountLabel != null)
			alianceCountLabel.text = AlianceLiveCount.ToString();
		if (enemyCountLabel != null)
			enemyCountLabel.text = EnemyLiveCount.ToString();
	}

	public void StopAllRutines()
	{
		StopAllCoroutines();
	}
}
