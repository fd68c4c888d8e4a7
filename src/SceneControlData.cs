/*
 * A pure reference holder: a MonoBehaviour with only public fields, set in the Unity inspector,
 * and no logic of its own. The battle mode classes in this document reach several of these slots
 * by name, such as battleTimer, HealButton, DropBoxArea, StageAuto, fastButton, InterfacePlayer,
 * UIBottomCenterAnchor and the demo creature info parts. A slot they touch that is left unassigned
 * fails only at runtime, when that mode runs.
 */
using UnityEngine;

/// <summary>
/// 전투 씬에 배치된 오브젝트들의 참조 모음
/// SceneControlMaker 가 모드별 SceneControl 에 넘겨주고, SceneControl 이 속성으로 읽는다
/// </summary>
public class SceneControlData : MonoBehaviour
{
	public ActionNameArea actionNameAreaAliance;
	public ActionNameArea actionNameAreaEnemy;
	public BattleChainEffect battleChainEffect;
	public BattleTimer battleTimer;
	public BossHpArea bossHpArea;
	public BoxCollider StageAutoCol;
	public BoxCollider StagePauseCol;
	public CharacterEnter characterEnter;
	public ColorEffect colorEffect;
	public Common_Cached CameraTargetCached;
	/// <summary>
	/// Hidden at battle start by the arena, demo, gate defense, giant and guild modes; only
	/// adventure leaves it as set.
	/// </summary>
	public Common_Cached DropBoxArea;
	public Common_Cached LimitAreaCached;
	public Common_Cached LimitAreaLeft;
	public Common_Cached LimitAreaRight;
	public Common_Cached buffAreaCached;
	public CreatureBasic[] readyCreatureArr;
	public CutinPlay cutinPlay;
	public DamageLabelScript[] readyDamageLabelArr;
	public FastButton fastButton;
	public FollowCamera followCamera;
	public GameObject CenterAnchorObject;
	public GameObject StagePause;
	public GameObject UICameraArea;
	public GameObject demoCreatureInfo;
	/// <summary>
	/// The demo mode activates the first CharRarity entries and hides the rest, so this array's
	/// length caps how many stars can show.
	/// </summary>
	public GameObject[] demoCreatureInfoStar;
	public GiantBehindArea giantBehindArea;
	public GiantCameraAction giantCameraAction;
	public GiantStartEffect giantStartEffect;
	public InterFace InterfacePlayer;
	public MonsterInfoAlert monsterAlertInfo;
	public MonsterSpawn monsterSpawn;
	public Remover remover;
	public SkillCameraAction skillCameraAction;
	public SkillRangeEffect skillRangeEffect;
	public StageAutoPause StageAuto;
	public StageBgEffect stageBgEffect;
	public StageTitle stageTitle;
	public ThrowObject[] readyThrowArr;
	public Transform CenterAnchorTransform;
	public Transform EffectObjectArea;
	public Transform EffectPanelTransform;
	public Transform RewardItemsArea;
	public Transform shadowAreaTransrofm;
	/// <summary>
	/// Gate defense adds its extra interface prefab as a child of this anchor.
	/// </summary>
	public UIAnchor UIBottomCenterAnchor;
	public UIAnchor UITopAnchor;
	public UIButton ChatButton;
	/// <summary>
	/// Hidden at ready time in the arena, demo and guild battle modes.
	/// </summary>
	public UIButton HealButton;
	public UIButton burningButton;
	public UIButton giantButton;
	public UIGrid UserBuffGrid;
	public UIGrid demoCreatureInfoGrid;
	public UILabel HealButtonLabel;
	public UILabel alertLabel;
	public UILabel burningLabel;
	public UILabel demoCreatureInfoLabel;
	public UILabel[] DropBoxLabels;
	public UIPanel UiAreaPanel;
	public UIPanel battleStatusAreaPanel;
	public UIPanel colorSpritePanel;
	public UIPanel damageLabelPanel;
	public UISprite BossDeadEffect;
	public UISprite burningSprite;
	public UISprite colorBlackSprite;
	public UISprite[] UserBuffSprite;
}
