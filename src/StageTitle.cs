/*
 * Fills the stage title label for the current battle mode. Adventure stages show main and stage
 * number plus the stage name, giant battles show a localized label, and every other mode leaves
 * the label empty.
 */
using UnityEngine;
using System.Text;

public class StageTitle : MonoBehaviour
{
	public UILabel		stageTitle;
	
	public void SetStateTitle()
	{
		// Clearing first means unhandled modes, or an adventure with no target stage, show a blank
		// title.
		stageTitle.text = string.Empty;

		switch(SingleInstance<BattleStageManager>.Instance.stageMode)
		{
		case BattleStageMode.ADVENTURE :
			StringBuilder stringbuilder = CommonNew.StrBuilder;

			if( SingleInstance<PlayGameManager>.Instance.TargetStage != null)
			{
				// For example, main 3, stage 5 and name "Forest" give "3-5 Forest".
				stringbuilder.AppendFormat("{0}-{1} {2}", SingleInstance<PlayGameManager>.Instance.TargetStage.MainNo
			                           	                                   , SingleInstance<PlayGameManager>.Instance.TargetStage.StageNo
			                           	                                   , SingleInstance<PlayGameManager>.Instance.TargetStage.StageName);
			
				stageTitle.text = stringbuilder.ToString();
			}
			break;
		case BattleStageMode.GIANT_BATTLE :
			stageTitle.text = SingleInstance<StringManager>.Instance.getString("GiantBattle");

			break;
		}
	}
}
