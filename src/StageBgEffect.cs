/*
 * Scrolls a six-layer background (Front plus Layer1 to Layer5) sideways against a camera's x
 * position and runs one-off visual effects on those layers. Awake caches the layer transforms,
 * saves where layers 2 to 5 start, and adds soft-clipping panels to this object and to Front.
 * Start sets the clip sizes, picks the camera to follow and starts UpdateRator, which moves each
 * layer every frame by a factor chosen by stage mode, big stage number and skin. SetStageInfo
 * stores those three selectors and applies per-stage layout tweaks, so until it runs the per-frame
 * movement uses the fields' default values. StartStageBgLayerEffect slides and fades layers, and
 * StopAllRator halts every coroutine, adding a delayed blackout in gate defense.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageBgEffect : Common_Cached
{
	public bool DesingeTool = false;
	
	/// <summary>
	/// These flags are read only in UpdateStagePos: flags 1, 2, 4 and 5 in the big-stage-2, skin-1
	/// branch and flags 2 to 5 in the default big-stage branch. A layer whose flag is set keeps the
	/// position it last had.
	/// </summary>
	public bool bDontMove1Layer = false;
	public bool bDontMove2Layer = false;
	public bool bDontMove3Layer = false;
	public bool bDontMove4Layer = false;
	public bool bDontMove5Layer = false;
	
	/// <summary>
	/// Assigned in Start before UpdateRator starts, because UpdateStagePos reads its localPosition
	/// on the first frame.
	/// </summary>
	private Transform viewCameraTramsform;
	
	//##### 스테이지 정보머 변수 #####
	private BattleStageMode stageMode;
	/// <summary>
	/// BigStageNo and SkinNo pick the branches in SetStageInfo, UpdateStagePos and
	/// StartStageBgEffectCustom.
	/// </summary>
	private int BigStageNo = 0;
	private int SkinNo;
	
	//#### Bg Layr Panel
	private UIPanel bgPanel;
	/// <summary>
	/// bgPanel sits on this GameObject and frontPanel on Front; both are created in Awake and given
	/// clip regions in Start.
	/// </summary>
	public UIPanel BgPanel{ get{ return bgPanel; } }
	private UIPanel frontPanel;
	public UIPanel FrontPanel{ get{ return frontPanel; } }
		
	//##### 스테이지 레이어 종류 #####
	public GameObject Front;
	public GameObject Layer1;
	public GameObject Layer2;
	public GameObject Layer3;
	public GameObject Layer4;
	public GameObject Layer5;
	private Transform FrontTrans;
	private Transform LayerTrans1;
	private Transform LayerTrans2;
	private Transform LayerTrans3;
	private Transform LayerTrans4;
	private Transform LayerTrans5;
	//##### 원래 스케일(ION에서 체크된 인게임 상태 기준) ####
	private Vector3 saveOriginPosLayer2;
	private Vector3 saveOriginPosLayer3;
	private Vector3 saveOriginPosLayer4;
	private Vector3 saveOriginPosLayer5;
	
	/// <summary>
	/// Must be set before Start runs, since Start reads it once to choose the clip sizes and the
	/// camera.
	/// </summary>
	private bool isScenarioBg; public bool IsScenarioBg{  get{ return isScenarioBg; } set{ isScenarioBg = value; } }
	
	/// <summary>
	/// All six layer GameObjects must be assigned in the inspector, or reading .transform throws
	/// here. AddMissingComponent reuses a UIPanel that already exists instead of adding a second
	/// one.
	/// </summary>
	void Awake()
	{
		FrontTrans = Front.transform;
		LayerTrans1 = Layer1.transform;
		LayerTrans2 = Layer2.transform;
		LayerTrans3 = Layer3.transform;
		LayerTrans4 = Layer4.transform;
		LayerTrans5 = Layer5.transform;
		
		// In gate defense SetStageInfo later moves Layer4 to y 50, but this value keeps the Awake
		// position, so a return tween takes Layer4 back to it.
		saveOriginPosLayer2 = LayerTrans2.localPosition; 
		saveOriginPosLayer3 = LayerTrans3.localPosition; 
		saveOriginPosLayer4 = LayerTrans4.localPosition; 
		saveOriginPosLayer5 = LayerTrans5.localPosition;
		
		bgPanel = NGUITools.AddMissingComponent<UIPanel>(cachedGameObject);
		frontPanel = NGUITools.AddMissingComponent<UIPanel>(Front);
		
		// Soft clipping fades sprites at the panel edges; the clip region itself is sized in
		// Start.
		bgPanel.clipping = UIDrawCall.Clipping.SoftClip;
		frontPanel.clipping = UIDrawCall.Clipping.SoftClip;
	}
	
	void Start()
	{
		// baseClipRegion is centre x, centre y, width and height, so scenario backgrounds clip to
		// 5000 by 2000 (front 5000 by 1000), and the 3D-converting case widens both panels to 5000
		// by 3500.
		if (isScenarioBg) {
			bgPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 2000f);
			frontPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 1000f);
			if (CreatureBasic.Is3DConverting) {
				frontPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 3500f);
				bgPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 3500f);
			}
			
			// The front layer starts fully transparent in scenarios.
			frontPanel.alpha = 0.0f;
			viewCameraTramsform = Camera.main.transform;
		} else {
			bgPanel.baseClipRegion = new Vector4(0f, 0f, 2500f, 1500f);
			frontPanel.baseClipRegion = new Vector4(0f, 0f, 2500f, 1000f);
			if(CreatureBasic.Is3DConverting) {
				frontPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 3500f);
				bgPanel.baseClipRegion = new Vector4(0f, 0f, 5000f, 3500f);
			}
			
			// Outside scenarios the layers follow the battle follow camera instead of Camera.main.
			viewCameraTramsform = SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.cachedTransform;
		}
		
		// Started by name so that StopBgUpdateRator can stop it by the same string, because
		// StopCoroutine with a string only stops coroutines started with that string.
		StartCoroutine("UpdateRator");
	}
	
	//스테이지 배경 설정 완료 후 스테이지 Script가 가지고 있는 cam을 세팅
	public void SetViewCamera()
	{
		// While this component is alive the weak reference's Target is this object, so the follow
		// camera's stageBgEffect ends up pointing at this component.
		System.WeakReference instance = new System.WeakReference(this);
		SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.stageBgEffect = instance.Target as StageBgEffect;
	}
	
	/// <summary>
	/// Find returns null for a missing child, so each branch needs its named children present under
	/// the layers or the next member access throws.
	/// </summary>
	public void SetStageInfo(BattleStageMode mode, int bigNo, int skin)
    {
		stageMode = mode;
		BigStageNo = bigNo;
		SkinNo = skin;
		
		string prefabsPath;
		GameObject load;
		ParticleControl par;
		
		switch(stageMode)
		{	
			case BattleStageMode.ADVENTURE:
				switch(BigStageNo)
				{
					case 1:
						switch(SkinNo)
						{
							case 1:
							break;
						}
						
					break;
						
					case 2:
						switch(SkinNo)
						{
							case 1:
								// Big stage 2, skin 1 stretches the ground grid and raises the
								// single grid to y 330.
								LayerTrans1.Find("Ground_Grid").transform.localScale = new Vector3(1.8f, 2f, 1f);
								LayerTrans2.Find("SingleGrid").transform.localPosition = new Vector3(0f, 330f, 0f);
							break;
						}
					break;
						
					case 3:
						switch(SkinNo)
						{
							case 2:
								// Hides the boss marker; StartStageBgEffectCustom fades it back in
								// next to the wave's boss.
								LayerTrans1.Find("BossObj").GetComponent<UISprite>().alpha = 0f;
							break;
						}
					break;
						
					case 6:
						switch(SkinNo)
						{
							case 1:
							case 3:
							
								// Skins 1 and 3 share one particle prefab and skins 2 and 4
								// another; either is parented under Layer5 at y 300 so it scrolls
								// with that layer. With ignoreTimeScale false the particles follow
								// the game's time scale.
								prefabsPath = "Prefabs/Particle/StageBg/Stage6/1/Stage6_1_particle";
								load = Resources.Load(prefabsPath) as GameObject;
								load = NGUITools.AddChild(LayerTrans5.gameObject, load);
								par = load.GetComponent<ParticleControl>();
								par.cachedTransform.localPosition = new Vector3(0f, 300f, 0f);
								par.ignoreTimeScale = false;
							break;
						
							case 2:
							case 4:
							
								prefabsPath = "Prefabs/Particle/StageBg/Stage6/2/Stage6_2_particle";
								load = Resources.Load(prefabsPath) as GameObject;
								load = NGUITools.AddChild(LayerTrans5.gameObject, load);
								par = load.GetComponent<ParticleControl>();
								par.cachedTransform.localPosition = new Vector3(0f, 300f, 0f);
								par.ignoreTimeScale = false;
							break;
						}
					break;
						
					case 7:
						switch(SkinNo)
						{
							
						}
					break;
						
					default:
					
					break;
				}
			break;
			
			case BattleStageMode.RUMBLE_BATTLE:
					
			break;
			
			case BattleStageMode.GUILD_GREAT_BATTLE:
				// The four crowd sprites under Layer2 are handed to GuildGreatBattleEffectRator,
				// which blinks them in pairs.
				UISprite left1 = LayerTrans2.Find("LeftArea/PeopleObj1").gameObject.GetComponent<UISprite>();
				UISprite left2 = LayerTrans2.Find("LeftArea/PeopleObj2").gameObject.GetComponent<UISprite>();

				UISprite right1 = LayerTrans2.Find("RightArea/PeopleObj1").gameObject.GetComponent<UISprite>();
				UISprite right2 = LayerTrans2.Find("RightArea/PeopleObj2").gameObject.GetComponent<UISprite>();
				
				this.StartCoroutine(GuildGreatBattleEffectRator(left1, left2, right1, right2));

			break;
			
			case BattleStageMode.ARENA_BATTLE:
				// Arena stretches Layer1 and Layer4 wider than they are tall.
				LayerTrans1.localScale = new Vector3(1.5f, 1.2f, 1f);
				LayerTrans1.Find("Ground_Grid").transform.localScale = new Vector3(1f, 2.3f, 1f);
				LayerTrans4.localScale = new Vector3(1.5f, 1.4f, 1f);
			break;
			
			case BattleStageMode.GATE_DEFENSE:
				LayerTrans1.localScale = new Vector3(1f, 1.1f, 1f);
				LayerTrans4.localScale = new Vector3(1f, 1.1f, 1f);
				
				// Only y is set here; UpdateStagePos rewrites x every frame but copies y forward,
				// so the 50 stays.
				Vector3 tempPos = LayerTrans1.transform.localPosition;
				tempPos.y = 50f;
				LayerTrans1.localPosition = tempPos;
				
				Vector3 tempPos2 = LayerTrans4.transform.localPosition;
				tempPos2.y = 50f;
				LayerTrans4.localPosition = tempPos2;
				
				LayerTrans5.localScale = new Vector3(1.2f, 1.2f, 1f);
			break;
				
			case BattleStageMode.GIANT_BATTLE:
			{
				// Giant battle enlarges the star area under Layer5 and places it at y 400.
				GameObject star = LayerTrans5.Find("StarEffectArea").gameObject;
				star.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
				star.transform.localPosition = new Vector3(0, 400, 0);
			}
			
			break;
				
			default:
			
			break;
		}
    }
    
	//기본 배경 Update()를 대신하는 코루틴
	IEnumerator UpdateRator()
	{
		// Runs one step per frame until StopBgUpdateRator or StopAllRator stops it.
		while(true)
		{
			UpdateStagePos();
			
			yield return null;
		}
	}
	
	//캐릭터 목표물과 스테이지의 위치를 관리
	void UpdateStagePos()
	{
		// Only the camera's x is used: each layer gets x = camera x times a factor plus an offset,
		// keeps its own y, and gets z 0 in the mode branches. A smaller factor makes a layer shift
		// less per unit of camera movement.
		Vector3 platformTransform = viewCameraTramsform.localPosition;
		
		switch (stageMode) {
			// 길드 레이드
		case BattleStageMode.GUILD_GREAT_BATTLE:
			if (LayerTrans1 != null) {
				// Example: camera x 1000 gives Layer1 1000 * 0.4 - 2000 = -1600 and Layer5 1000 +
				// 50 = 1050.
				LayerTrans1.localPosition = new Vector3(platformTransform.x * 0.4f - 2000, LayerTrans1.localPosition.y, 0);
			}
			if (LayerTrans2 != null) {
				LayerTrans2.localPosition = new Vector3(platformTransform.x * 0.8f - 750, LayerTrans2.localPosition.y, 0);
			}
			if (LayerTrans3 != null) {
				LayerTrans3.localPosition = new Vector3(platformTransform.x * 0.8f - 750, LayerTrans3.localPosition.y, 0);
			}
			if (LayerTrans4 != null) {
				LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.8f - 750, LayerTrans4.localPosition.y, 0);
			}
			if (LayerTrans5 != null) {
				LayerTrans5.localPosition = new Vector3(platformTransform.x * 1.0f + 50, LayerTrans5.localPosition.y, 0);
			}
			break;
			
			// 러블 전투
		case BattleStageMode.RUMBLE_BATTLE:
			if (FrontTrans != null) {
				// The negative factor moves Front the opposite way: camera x 100 puts Front at
				// -110.
				FrontTrans.localPosition = new Vector3(platformTransform.x * 1.1f * -1, FrontTrans.localPosition.y, 0);
			}
			if (LayerTrans1 != null) {
				LayerTrans1.localPosition = new Vector3(platformTransform.x * 0.4f - 1700, LayerTrans1.localPosition.y, 0);
			}
			if (LayerTrans2 != null) {
				LayerTrans2.localPosition = new Vector3(platformTransform.x * 0.8f - 750, LayerTrans2.localPosition.y, 0);
			}
			if (LayerTrans3 != null) {
				LayerTrans3.localPosition = new Vector3(platformTransform.x * 0.8f - 750, LayerTrans3.localPosition.y, 0);
			}
			if (LayerTrans4 != null) {
				LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.8f - 750, LayerTrans4.localPosition.y, 0);
			}
			if (LayerTrans5 != null) {
				LayerTrans5.localPosition = new Vector3(platformTransform.x * 1.0f + 50, LayerTrans5.localPosition.y, 0);
			}
			break;
			
				// 아레나
			case BattleStageMode.ARENA_BATTLE:
				// Arena and gate defense leave Layer2 and Layer3 where they are.
				if (FrontTrans != null) {
				FrontTrans.localPosition = new Vector3(platformTransform.x * 1.1f * -1, FrontTrans.localPosition.y, 0);
				}
				if (LayerTrans1 != null) {
					LayerTrans1.localPosition = new Vector3(platformTransform.x * 0.5f - 1000, LayerTrans1.localPosition.y, 0);
				}
				if (LayerTrans4 != null) {
					LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.8f - 760, LayerTrans4.localPosition.y, 0);
				}
				if (LayerTrans5 != null) {
					LayerTrans5.localPosition = new Vector3(platformTransform.x + 0, LayerTrans5.localPosition.y, 0);
				}
				break;
				// 수성전
			case BattleStageMode.GATE_DEFENSE:
				if (FrontTrans != null) {
					FrontTrans.localPosition = new Vector3(platformTransform.x * 0.4f - 1800, FrontTrans.localPosition.y, 0);
				}
				if (LayerTrans1 != null) {
					LayerTrans1.localPosition = new Vector3(platformTransform.x * 0.5f - 1800, LayerTrans1.localPosition.y, 0);
				}
				if (LayerTrans4 != null) {
					LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.8f - 760, LayerTrans4.localPosition.y, 0);
				}
				if (LayerTrans5 != null) {
					LayerTrans5.localPosition = new Vector3(platformTransform.x + 0, LayerTrans5.localPosition.y, 0);
				}
				break;
			case BattleStageMode.GIANT_BATTLE:
				if (FrontTrans != null) {
					// Front moves at 2 percent of the camera, so it looks almost still.
					FrontTrans.localPosition = new Vector3(platformTransform.x * 0.02f, FrontTrans.localPosition.y, 0);
				}
				if (LayerTrans1 != null) {
					LayerTrans1.localPosition = new Vector3(platformTransform.x * 0.3f, LayerTrans1.localPosition.y, 0);
				}
				if (LayerTrans2 != null) {
					LayerTrans2.localPosition = new Vector3(platformTransform.x * 0.5f, LayerTrans2.localPosition.y, 0);
				}
				if (LayerTrans3 != null) {
					LayerTrans3.localPosition = new Vector3(platformTransform.x * 0.65f, LayerTrans3.localPosition.y, 0);
				}
				if (LayerTrans4 != null) {
					LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.7f, LayerTrans4.localPosition.y, 0);
				}
				if (LayerTrans5 != null) {
					LayerTrans5.localPosition = new Vector3(platformTransform.x * 1.0f, LayerTrans5.localPosition.y, 0);
				}
				break;
			default:
				// Modes without their own case, adventure included, are split by big stage number;
				// stages 1, 3 and 4 leave Layer1 in place.
				switch (BigStageNo)
				{
				case 1:
				case 3:
				case 4:
					if(FrontTrans != null)
						FrontTrans.localPosition = new Vector3(platformTransform.x * 0.02f, FrontTrans.localPosition.y, 0);
					
					if(LayerTrans2 != null)
						LayerTrans2.localPosition = new Vector3(platformTransform.x * 0.5f, LayerTrans2.localPosition.y, 0);
					
					if(LayerTrans3 != null)
						LayerTrans3.localPosition = new Vector3(platformTransform.x * 0.65f, LayerTrans3.localPosition.y, 0);
					
					if(LayerTrans4 != null)
						LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.7f, LayerTrans4.localPosition.y, 0);
					
					if(LayerTrans5 != null)
						LayerTrans5.localPosition = new Vector3(platformTransform.x * 0.9f, LayerTrans5.localPosition.y, 0);
				break;
					
				case 2:
					// Big stage 2 moves layers only for skins 1 and 2; with any other skin nothing
					// moves. Skin 1 leaves Front and Layer3 alone.
					switch(SkinNo)
					{
						case 1:
							if(LayerTrans1 != null && bDontMove1Layer == false)
								LayerTrans1.localPosition = new Vector3(platformTransform.x * 0.3f, LayerTrans1.localPosition.y, 0);
							
							if(LayerTrans2 != null && bDontMove2Layer == false)
								LayerTrans2.localPosition = new Vector3(platformTransform.x * 0.5f, LayerTrans2.localPosition.y, 0);
							
							if(LayerTrans4 != null && bDontMove4Layer == false)
								LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.5f, LayerTrans4.localPosition.y, 0);
							
							if(LayerTrans5 != null && bDontMove5Layer == false)
								LayerTrans5.localPosition = new Vector3(platformTransform.x * 0.9f, LayerTrans5.localPosition.y, 0);
						break;
							
						case 2:
							if(FrontTrans != null)
								FrontTrans.localPosition = new Vector3(platformTransform.x * 0.3f, FrontTrans.localPosition.y, 0);
							
							if(LayerTrans1 != null)
								LayerTrans1.localPosition = new Vector3(platformTransform.x * 0.3f, LayerTrans1.localPosition.y, 0);
							
							if(LayerTrans2 != null)
								LayerTrans2.localPosition = new Vector3(platformTransform.x * 0.5f, LayerTrans2.localPosition.y, 0);
							
							if(LayerTrans3 != null)
								LayerTrans3.localPosition = new Vector3(platformTransform.x * 0.65f, LayerTrans3.localPosition.y, 0);
							
							if(LayerTrans4 != null)
								LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.7f, LayerTrans4.localPosition.y, 0);
							
							if(LayerTrans5 != null)
								LayerTrans5.localPosition = new Vector3(platformTransform.x * 0.9f, LayerTrans5.localPosition.y, 0);
						break;
					}
				break;
				
				case 5:
				case 6:
					if(FrontTrans != null)
						FrontTrans.localPosition = new Vector3(platformTransform.x * 0.02f, FrontTrans.localPosition.y, 0);
					
					if(LayerTrans1 != null)
						LayerTrans1.localPosition = new Vector3(platformTransform.x * 0.3f, LayerTrans1.localPosition.y, 0);
					
					if(LayerTrans2 != null)
						LayerTrans2.localPosition = new Vector3(platformTransform.x * 0.5f, LayerTrans2.localPosition.y, 0);
					
					if(LayerTrans3 != null)
						LayerTrans3.localPosition = new Vector3(platformTransform.x * 0.65f, LayerTrans3.localPosition.y, 0);
					
					if(LayerTrans4 != null)
						LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.7f, LayerTrans4.localPosition.y, 0);
					
					if(LayerTrans5 != null)
					LayerTrans5.localPosition = new Vector3(platformTransform.x * 1.0f, LayerTrans5.localPosition.y, 0);
				break;
					
				default:
					// Unlike the other branches, this one keeps each layer's own z instead of
					// writing 0.
					if(FrontTrans != null)
						FrontTrans.localPosition = new Vector3(platformTransform.x * 0.02f, FrontTrans.localPosition.y, FrontTrans.localPosition.z);
					
					if(LayerTrans2 != null && bDontMove2Layer == false)
						LayerTrans2.localPosition = new Vector3(platformTransform.x * 0.5f, LayerTrans2.localPosition.y, LayerTrans2.localPosition.z);
					
					if(LayerTrans3 != null && bDontMove3Layer == false)
						LayerTrans3.localPosition = new Vector3(platformTransform.x * 0.65f, LayerTrans3.localPosition.y, LayerTrans3.localPosition.z);
					
					if(LayerTrans4 != null && bDontMove4Layer == false)
						LayerTrans4.localPosition = new Vector3(platformTransform.x * 0.7f, LayerTrans4.localPosition.y, LayerTrans4.localPosition.z);
					
					if(LayerTrans5 != null && bDontMove5Layer == false)
						LayerTrans5.localPosition = new Vector3(platformTransform.x, LayerTrans5.localPosition.y, LayerTrans5.localPosition.z);
				break;
				}
				break;
			}
	}
	
	/// <summary>
	/// Starts the stage background layer effect.
	/// </summary>
	/// <param name="isStart">If set to <c>true</c> is start.</param>
	public void StartStageBgLayerEffect(bool isStart)
	{
		// Layers 4 and 5 fade out when starting and fade in when ending; SetStageAlphaLayer skips
		// a layer that is null or inactive.
		SetStageAlphaLayer(isStart, 4); //Layer4
		SetStageAlphaLayer(isStart, 5); //Layer5
		
		// Starting drops layers 2 to 5 by 2000 units over 0.7 seconds with ease-in; ending brings
		// them back to their saved positions over 1.2 seconds with ease-out.
		float y_move_value = 2000f;
		float moveduration = 0.7f;
		if(isStart == false) {
			moveduration = 1.2f;
		}

		// Each layer gets a clone because Hashtable.Add throws on a duplicate key, so easetype and
		// position could not be added to one shared table twice.
		Hashtable parm = new Hashtable();
		parm.Add("looptype", iTween.LoopType.none);
        parm.Add("islocal", true);
        parm.Add("time", moveduration);
		// Ignoring the time scale lets the slide play even when the game is paused.
		parm.Add("ignoretimescale", true);
		
		//Layer2
		if(Layer2 != null) {
			Hashtable parm2 = (Hashtable)parm.Clone();
			if(isStart) {
				parm2.Add("easetype", iTween.EaseType.easeInQuart);
                parm2.Add("position", saveOriginPosLayer2 + new Vector3(0, -y_move_value, 0));
			} else {
		        parm2.Add("easetype", iTween.EaseType.easeOutQuart);
				parm2.Add("position", saveOriginPosLayer2);
			}
				iTween.MoveTo(Layer2, parm2);
		}
		
		//Layer3
		if(Layer3 != null) {
			Hashtable parm2 = (Hashtable)parm.Clone();			
			if(isStart) {
				parm2.Add("easetype", iTween.EaseType.easeInQuart);
                parm2.Add("position", saveOriginPosLayer3 + new Vector3(0, -y_move_value, 0));
			} else {
				parm2.Add("easetype", iTween.EaseType.easeOutQuart);
                parm2.Add("position", saveOriginPosLayer3);
			}
		   	iTween.MoveTo(Layer3, parm2);
		}

		//Layer4
		if(Layer4 != null) {
			Hashtable parm2 = (Hashtable)parm.Clone();			
			if(isStart) {
				parm2.Add("easetype", iTween.EaseType.easeInQuart);
                parm2.Add("position", saveOriginPosLayer4 + new Vector3(0, -y_move_value, 0));
			} else {
				parm2.Add("easetype", iTween.EaseType.easeOutQuart);
                parm2.Add("position", saveOriginPosLayer4);
			}
		   	iTween.MoveTo(Layer4, parm2);
		}
		
		//Layer5
		if(Layer5 != null) {
			Hashtable parm2 = (Hashtable)parm.Clone();			
			if(isStart) {
				parm2.Add("easetype", iTween.EaseType.easeInQuart);
                parm2.Add("position", saveOriginPosLayer5 + new Vector3(0, -y_move_value, 0));
			} else {
				parm2.Add("easetype", iTween.EaseType.easeOutQuart);
                parm2.Add("position", saveOriginPosLayer5);
			}
		   	iTween.MoveTo(Layer5, parm2);
		}
	}
	
	///화면에 연출작 알파 컨트롤
	/// <summary>
	/// Sets the stage alpha layer.
	/// </summary>
	/// <param name="isStart">If set to <c>true</c> is start.</param>
	/// <param name="layerNo">Layer no.</param>
	void SetStageAlphaLayer(bool isStart, int layerNo)
	{
		// Layer numbers 0 (Front) to 5 are recognised; any other value leaves TargetLayer null and
		// the method returns.
		GameObject TargetLayer = null;
		switch(layerNo)
		{
			case 0:
				TargetLayer = Front;
			break;
			
			case 1:
				TargetLayer = Layer1;
			break;
				
			case 2:
				TargetLayer = Layer2;
			break;
				
			case 3:
				TargetLayer = Layer3;
			break;
				
			case 4:
				TargetLayer = Layer4;
			break;
				
			case 5:
				TargetLayer = Layer5;
			break;
		}
		
		if(TargetLayer == null || TargetLayer.activeSelf == false)
			return;

		// Fading out takes 0.5 seconds and fading in takes 2 seconds.
		float moveduration = 0.5f;
		if(isStart == false) {
			moveduration = 2.0f;
		}
		
		StartCoroutine(LayerAlphaEffect(isStart, TargetLayer, moveduration));
	}
	
	/// <summary>
	/// Layers the alpha effect.
	/// </summary>
	/// <returns>The alpha effect.</returns>
	/// <param name="isStart">If set to <c>true</c> is start.</param>
	/// <param name="targetLayer">Target layer.</param>
	/// <param name="duration">Duration.</param>
	IEnumerator LayerAlphaEffect(bool isStart, GameObject targetLayer, float duration)
	{
		// Sprites are collected once, and only active ones, so sprites added or enabled during the
		// fade keep their own alpha.
		UISprite[] layerSprites = targetLayer.GetComponentsInChildren<UISprite>();
		
		float timer = 0f;
		float StartVal = 1f;
		float EndVal = 0f;
		
		// timer grows by speed per second and reaches 1 after duration seconds; for example a
		// duration of 0.5 gives speed 2, about 15 frames at 60 fps.
		float speed = 1f / duration;
		
		if(isStart == false) {
			StartVal = 0f;
			EndVal = 1f;
		}
		
		while(true)
		{
			// Unscaled time keeps the fade in step with the unscaled iTween slide.
			timer += Time.unscaledDeltaTime * speed;
			// Mathf.Lerp clamps its t to 0 to 1, so toAmount lands exactly on EndVal and the exit
			// checks below are reached.
			float toAmount = Mathf.Lerp(StartVal, EndVal, timer);
			
			for(int i=0;i<layerSprites.Length;i++) {
				layerSprites[i].alpha = toAmount;
			}
			
			// The break comes after the alpha is written, so every sprite ends at exactly 0 or 1.
			if(isStart) {
				if(toAmount <= 0f)
					break;
			} else {
				if(toAmount >= 1f)
					break;
			}
			
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Stops the background update corutine.
	/// </summary>
	public void StopBgUpdateRator()
	{
		// Stops only the per-frame scrolling; fades, tweens and the guild blinking keep running.
		StopCoroutine("UpdateRator");
	}
	
	// 다른 특수 연출들은 StageBgEffect 에 중에서 직접 진행!
	/// <summary>
	/// Stops all rator, for effect(like death)
	/// </summary>
	public void StopAllRator()
	{
		// StopAllCoroutines also cancels scrolling, fades and the guild blinking. The mode is read
		// from BattleStageManager rather than from the stageMode field.
		StopAllCoroutines();
		BattleStageMode mode = SingleInstance<BattleStageManager>.Instance.stageMode;
		if(mode == BattleStageMode.GATE_DEFENSE) {
			BlackOutBackArea(3f, 2f); //3초 후 2초간 Black Out -> 시간 대충 잡은거
		}
	}
	/// <summary>
	/// Blacks out back area for gate deffense(수성전)
	/// </summary>
	/// <param name="delay">Delay.</param>
	/// <param name="duration">Duration.</param>
	void BlackOutBackArea(float delay, float duration)
	{
		StartCoroutine(blackOutBackAreaRator(delay, duration));
	}
	
	IEnumerator blackOutBackAreaRator(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		// The panel is taken from the parent object, not from bgPanel, and is looked up only after
		// the delay; the parent must carry a UIPanel.
		UIPanel bgAreaPanel = transform.parent.GetComponent<UIPanel>();
		
		float lerpTime = duration;
		float currentLerpTime = 0;
		
	    while(true){
	        // Scaled time is used here, so with a time scale of 0 the wait and the fade both stop
	        // moving forward.
	        currentLerpTime += Time.deltaTime; //현재 진행시킨 시간
	        float t = currentLerpTime / lerpTime;
			// A sine ease-out: at t 0.5 alpha is 1 - sin(pi/4), about 0.29. The loop ends once
			// alpha is 0.1 or less, which happens near t 0.71, about 1.43 seconds for a 2-second
			// duration, and alpha then snaps to 0.
			t = Mathf.Sin(t * Mathf.PI * 0.5f);
	        float toValue = Mathf.Lerp(1.0f, 0.0f, t);
			bgAreaPanel.alpha = toValue;
	        
	        if(toValue <= 0.1f) {
				bgAreaPanel.alpha = 0.0f;
				break;
			}
	        
	        yield return null;
	    }
	}

	/// <summary>
	/// Only big stage 3, skin 2 does anything here, whatever the stage mode.
	/// </summary>
	public void StartStageBgEffectCustom(int waveNo)
	{
		switch(BigStageNo)
		{
			case 3:
				switch(SkinNo)
				{
					case 2:
						//#### 몬스터 위치 밝혀주기 효과 ####
						
						List<CreatureBasic> creature_list = SingleInstance<CreateCharacterManager>.Instance.getListMonster(waveNo);
						// The list is walked in order and the loop breaks at the first boss, so
						// with several bosses only the first gets the marker.
						for(int i=0;i<creature_list.Count;i++)
						{
							CreatureBasic creature = creature_list[i];
							if(creature.creatureMonsterScript.isBoss == true)
							{
								//보스 몬스터 인디게이팅
								UISprite creatureUISprite = Layer1.transform.Find("BossObj").GetComponent<UISprite>();
								// Fades the marker set to alpha 0 in SetStageInfo up to 1 over 0.5
								// seconds.
								TweenAlpha.Begin(creatureUISprite.cachedGameObject, 0.5f, 1f);
								
								Vector3 creaturePos = creature.cachedTransform.localPosition;
								// Example: a boss at local x 200 puts the marker at x 350, y -90,
								// whatever the boss's own y.
								creaturePos.x = creaturePos.x + 150f;
								creaturePos.y = -90f;
								creatureUISprite.transform.localPosition = creaturePos;
								
								break;
							}
						}
					break;
				}
			break;
		}
	}
	
	/// <summary>
	/// Swaps which sprite of each pair is visible once per second of scaled time, with the left and
	/// right pairs in opposite phase; it loops until StopAllRator stops it.
	/// </summary>
	IEnumerator GuildGreatBattleEffectRator(UISprite left1, UISprite left2, UISprite right1, UISprite right2)
	{
		while(true) {
			left1.alpha = 0.0f;
			left2.alpha = 1.0f;
			right1.alpha = 1.0f;
			right2.alpha = 0.0f;
			yield return new WaitForSeconds(1f);
			
			left1.alpha = 1.0f;
			left2.alpha = 0.0f;
			right1.alpha = 0.0f;
			right2.alpha = 1.0f;
			yield return new WaitForSeconds(1f);
		}
	}
}
