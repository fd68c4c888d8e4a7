/// <summary>
/// 시나리오 대사 한 줄의 정보 (말하는 사람, 대사, 연출, 배경/소리/상자 리소스)
/// </summary>
public class ScenarioMakerInfo
{
	/// <summary>
	/// Holds one scenario dialogue line: the speaker and text, the talker's emotion and position,
	/// flags for shake and fade-out effects, and the bundle and file names of the background image,
	/// background sound and box image. Its string fields start empty rather than null.
	/// </summary>
	public ScenarioMaker scenarioMaker;

	public int scenarioNo;
	public int scenarioStep;
	public int tutorialtalkNo;
	public int scenarioTalkCount;

	public int scenarioTalkerNo;
	public string scenarioTalkerName = string.Empty;
	public string textComment = string.Empty;
	public int talkerEmotion;
	public int talkerPosKind;

	public bool isShakeEffect;
	public bool isOutEffect;
	public bool isBgOutEffect;
	public bool isBoxOutEffect;

	public string imageBgBundleName = string.Empty;
	public string imageBgFileName = string.Empty;
	public string soundBgBundleName = string.Empty;
	public string soundBgFileName = string.Empty;
	public string imageBoxBundleName = string.Empty;
	public string imageBoxFileName = string.Empty;
}
