/*
 * Fills one season reward row with the league name and a rank range text joined with '~'. It also
 * fills up to RewardCountLabel.Length reward slots, hiding any slot beyond RewardList.Count.
 * Assigning null stores it but leaves the previous display untouched.
 */
using UnityEngine;
using static CommonNew;

public class Cell_RumbleBattleSeasonReward : Common_Init {
	public UILabel LeagueLabel;
	public UILabel RankLabel;
	public UILabel[] RewardCountLabel;
	public UISprite[] RewardIcon;
	public UIWidget[] RewardContainer;

	RumbleBattleSeasonReward _TargetReward;
	public RumbleBattleSeasonReward TargetReward {
		get {
			return _TargetReward;
		}

		set {
			_TargetReward = value;

			if (TargetReward != null) {
				LeagueLabel.text = TargetReward.LeagueName;

				var StrBuilder = CommonNew.StrBuilder1;

				bool IsPercent = false;
				// Only the first percent entry uses the localized top-rank format; later percent
				// entries print as plain numbers, so percent 1 followed by percent 5 reads as the
				// localized text for 1, then '%~5%'.
				for (int i = 0; i < TargetReward.RankInfoList.Count; ++i) {
					if (i > 0)
						StrBuilder.Append ("~");

					if (TargetReward.RankInfoList [i].IsPercent) {
						if (!IsPercent) {
							IsPercent = true;
							
							StrBuilder.AppendFormat (SingleInstance<StringManager>.Instance.getString ("RumbleBattleTopRankPercent"), TargetReward.RankInfoList [i].Rank);
							StrBuilder.Append ('%');
						} else {
							StrBuilder.AppendFormat ("{0}%", TargetReward.RankInfoList [i].Rank);
						}
					} else {
						StrBuilder.AppendFormat (SingleInstance<StringManager>.Instance.getString ("Ranking"), TargetReward.RankInfoList [i].Rank);
					}
				}

				RankLabel.text = StrBuilder.ToString ();

				for (int i = 0; i < RewardCountLabel.Length; ++i) {
					if (TargetReward.RewardList.Count > i) {
						RewardContainer [i].cachedGameObject.SetActive (true);
						// With the "#.#" custom format an amount of 0 prints as an empty string.
						RewardCountLabel [i].text = TargetReward.RewardList [i].ItemAmount.ToString ("#.#");
						SingleInstance<GameManager>.Instance.setItemImage (RewardIcon [i], TargetReward.RewardList [i]);

						NGUIManager.WidgetsSort (RewardContainer [i].cachedGameObject, 5, UIWidget.Pivot.Center);
					} else {
						RewardContainer [i].cachedGameObject.SetActive (false);
					}
				}
			}
		}
	}
}
