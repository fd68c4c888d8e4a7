using UnityEngine;

/// <summary>
/// PvP 전투 시작 연출 : 양쪽 이름, 준비 표시, FIGHT 스파인
/// </summary>
public class PvpTitleArea : Common_Cached
{
	public UILabel alianceNameLabel;
	public UILabel enemyNameLabel;
	public GameObject readyObj;
	public SkeletonAnimation fightSpine;

	/// <summary>
	/// 내 이름과 상대 이름을 보여준다
	/// </summary>
	public void StartPvpName(bool isShow)
	{
		if (alianceNameLabel != null)
		{
			alianceNameLabel.text = MonoSingleInstance<AccountManager>.Instance.Player.NickName;
			alianceNameLabel.cachedGameObject.SetActive(isShow);
		}
		if (enemyNameLabel != null)
		{
			User enemy = SingleInstance<BattleStageManager>.Instance.userPvpPlayer;
			enemyNameLabel.text = enemy != null ? enemy.NickName : string.Empty;
			enemyNameLabel.cachedGameObject.SetActive(isShow);
		}
	}

	public void StartPvpReady(bool isShow)
	{
		if (readyObj != null)
			readyObj.SetActive(isShow);
	}

	public void readyPvpFightSpine()
	{
		if (fightSpine != null)
			fightSpine.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// FIGHT 연출을 틀고 준비 표시를 내린다
	/// </summary>
	public void playPvpFightSpine()
	{
		StartPvpReady(false);
		if (fightSpine == null)
			return;
		fightSpine.cachedGameObject.SetActive(true);
		if (fightSpine.state != null)
			fightSpine.state.SetAnimation(0, "fight", false);
	}
}
