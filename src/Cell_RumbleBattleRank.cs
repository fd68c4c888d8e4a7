/*
 * Fills one rumble battle ranking row from a User whenever TargetUser is assigned: nickname, rank,
 * power and points, plus medal decorations for top ranks. The level label switches to the
 * beyond-level value, a blue gradient and the Chowall icon when User.IsBeyondLevel holds.
 */
using UnityEngine;

public class Cell_RumbleBattleRank : Common_Init {
	public UILabel NickLabel;
	public UILabel RankLabel;
	public UILabel LevelLabel;
	public UILabel BattlePointLabel;
	public UILabel RankPointLabel;
	public GameObject LevelParentObj;
	public UISprite ChowallIcon;
	public UIButton SquadCheckBtn;
	public GameObject RankParentObj;
	public UISprite[] RankDecoSprites;

	User _TargetUser;
	public User TargetUser {
		get {
			return _TargetUser;
		}

		set {
			_TargetUser = value;

			NickLabel.text = TargetUser.NickName;
			RankLabel.text = TargetUser.RoyalRumbleData.Rank.ToString ();
			BattlePointLabel.text = TargetUser.RoyalRumbleData.Power.ToString ();
			RankPointLabel.text = CommonNew.StrBuilder.AppendFormat ("{0}pt", TargetUser.RoyalRumbleData.Point).ToString ();

			if(User.IsBeyondLevel(TargetUser.Level.Value)){
				LevelLabel.gradientBottom = new Color(36/255f, 207/255f, 1);
				LevelLabel.text = TargetUser.BeyondLevel.ToString();
				ChowallIcon.cachedGameObject.SetActive(true);
			}else{
				LevelLabel.gradientBottom = Color.white;
				ChowallIcon.cachedGameObject.SetActive (false);
				LevelLabel.text = CommonNew.StrBuilder.AppendFormat ("Lv {0}", TargetUser.Level.Value).ToString ();
			}


			// Any rank under 4 (ranks 1 to 3) shows the decoration sprites; rank 4 and above hides
			// them.
			bool IsMedalOn = TargetUser.RoyalRumbleData.Rank < 4;
			for(int i=0; i<RankDecoSprites.Length; i++){
				RankDecoSprites[i].cachedGameObject.SetActive(IsMedalOn);
			}

			// Re-centres both label groups after their text widths changed.
			NGUIManager.WidgetsSort (RankParentObj, 3, UIWidget.Pivot.Center);
			NGUIManager.WidgetsSort (LevelParentObj, 5, UIWidget.Pivot.Center);
		}
	}
}
