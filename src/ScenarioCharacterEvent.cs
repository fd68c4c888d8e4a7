/*
 * Runs a scenario scene inside a popup. The scene is a panel holding background prefabs and
 * character spines keyed by tag, plus reusable sprite and label effect objects on their own
 * panels. SetScenarioPlayEvent registers this popup with the scenario manager, shows or hides the
 * stage, builds it through StartEvent and runs the subclass's ScenarioEventExecute coroutine; each
 * later talk line only starts that coroutine again. Sorting orders come from
 * characterAreaPanel.sortingOrder, which OnStart places above the popup: characters get theirs
 * through SetOrderInfos and effect objects through their Depth. SetScenarioFinish stops the
 * coroutines, unregisters the popup, resumes the scenario and removes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 시나리오 단계별 캐릭터 연출(ScenarioCharacterEvent_x_y)의 기본.
/// StartEvent 에서 배경과 캐릭터를 세우고, ScenarioEventExecute 에서 대사마다 연출한다.
/// 캐릭터는 characterAreaPanel 에 스파인으로 세우고, 글/그림 연출 오브젝트(ScenarioEffectObj)는 돌려 쓴다.
/// </summary>
public abstract class ScenarioCharacterEvent : ScenarioCharacterBasic
{
	public UIPanel characterAreaPanel;
	public GameObject BgArea;

	/// <summary>
	/// 자이언트 대사 색
	/// </summary>
	public Color Giant1Color = new Color(0.40f, 0.78f, 1f);
	public Color Giant2Color = new Color(1f, 0.33f, 0.33f);

	/// <summary>
	/// 시작 연출 이름 ("play")
	/// </summary>
	protected string scEventInfo;

	// 줄(1~3)마다 캐릭터가 서는 높이
	private const float PosLineGap = 60f;

	/// <summary>
	/// Adding the same tag again replaces its entry.
	/// </summary>
	private Dictionary<int, ScenarioBasicData> CharacterDic = new Dictionary<int, ScenarioBasicData>();
	/// <summary>
	/// Every effect object ever created, active or idle, is kept here for reuse.
	/// </summary>
	private List<ScenarioEffectObj> EffectObjList = new List<ScenarioEffectObj>();
	/// <summary>
	/// Effect objects in the order they were handed out, for lookup by index or by tag.
	/// </summary>
	private List<ScenarioEffectObj> UsedObjList = new List<ScenarioEffectObj>();

	protected override void onInit()
	{
		base.onInit();
		// These are created when the prefab leaves them unassigned, so later code can use both
		// without null checks.
		if (characterAreaPanel == null)
			characterAreaPanel = NGUITools.AddChild<UIPanel>(cachedGameObject);
		if (BgArea == null)
			BgArea = NGUITools.AddChild(characterAreaPanel.cachedGameObject);
	}

	protected override void onExit()
	{
		// The manager is cleared only while it still points at this popup, so a newer scene stays
		// registered.
		if (MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent == this)
			MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent = null;
		base.onExit();
	}

	protected override void onStart()
	{
		base.onStart();
		OnStart();
	}

	/// <summary>
	/// 팝업이 처음 보일 때 (연출 판의 순서를 팝업 위로)
	/// </summary>
	public virtual void OnStart()
	{
		// Without a popupScript, the manager's current popup depth is used instead of the popup's
		// maximum depth plus one.
		characterAreaPanel.sortingOrder = popupScript != null ? popupScript.MaxPopupDepth + 1 : SingleInstance<PopupManager>.Instance.PopupNowDepth;
		SetOrderInfos();
	}

	#region 이벤트 진행
	public override void SetScenarioPlayEvent(int mainNo, int subNo, int talkCount, string strEventInfo, bool IsEffectOnly = false)
	{
		scEventInfo = strEventInfo;
		MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent = this;
		// Only the character panel is hidden. Effect objects are children of the popup itself, so
		// they still show.
		characterAreaPanel.cachedGameObject.SetActive(!IsEffectOnly);
		StartEvent();
		// The coroutine starts after StartEvent, so the first line's steps find the stage already
		// built.
		StartCoroutine(ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo));
	}

	public override void SetScenarioTalkEvent(int mainNo, int subNo, int talkCount, string strEventInfo = "")
	{
		// Each talk line starts a new coroutine; earlier ones are not stopped here.
		StartCoroutine(ScenarioEventExecute(mainNo, subNo, talkCount, strEventInfo));
	}

	/// <summary>
	/// 무대 준비 (자식이 배경, 캐릭터를 세운 뒤 부른다)
	/// </summary>
	protected virtual void StartEvent()
	{
		SetOrderInfos();
	}

	/// <summary>
	/// 대사 연출
	/// </summary>
	protected virtual IEnumerator ScenarioEventExecute(int mainNo, int subNo, int talkCount, string strEventInfo)
	{
		yield break;
	}

	/// <summary>
	/// 연출을 끝내고 시나리오를 이어 간다
	/// </summary>
	public void SetScenarioFinish()
	{
		// Stopping first keeps any running step from acting after the scenario resumes.
		StopAllCoroutines();
		if (MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent == this)
			MonoSingleInstance<ScenarioManager>.Instance.scenarioCharacterEvent = null;
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenarioRator();
		SingleInstance<PopupManager>.Instance.removePopup(popupScript);
	}
	#endregion

	#region 배경, 캐릭터
	/// <summary>
	/// 배경 번들 프리팹을 깐다 (없으면 false)
	/// </summary>
	protected bool ReadyBg(string BundleName)
	{
		// The bundle name is used both as the bundle and as the asset name.
		GameObject prefab = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(BundleName, BundleName);
		if (prefab == null)
			return false;
		NGUITools.AddChild(BgArea, prefab);
		return true;
	}

	/// <summary>
	/// Tag 번 캐릭터(크리쳐 CharNo)를 PosNo 줄에 세운다. Face 1 이면 왼쪽을 본다
	/// </summary>
	protected ScenarioBasicData ReadySpineAdd(int Tag, int CharNo, int PosNo = 1, int Face = 0)
	{
		GameObject obj = SingleInstance<SpineManager>.Instance.CreateCharacterSpine(CharNo);
		obj.transform.parent = characterAreaPanel.cachedTransform;
		obj.transform.localScale = Vector3.one;
		// PosNo 3 gives y = -(3-1)*60 = -120.
		obj.transform.localPosition = new Vector3(0f, -(PosNo - 1) * PosLineGap, 0f);

		ScenarioBasicData data = new ScenarioBasicData();
		data.unickNo = Tag;
		data.spineGameobj = obj;
		data.spineTransform = obj.transform;
		data.spineSkeleton = obj.GetComponent<SkeletonAnimation>();
		data.characterData = new ScenarioCharSpineData(Tag, CharNo, PosNo);
		data.initData();
		data.soundEvent = NGUITools.AddMissingComponent<SpineSoundEvent>(obj);
		data.SetAnimation("idle", 0);

		// Face 1 faces left; any other value faces right.
		SetSpineFaceTo(data.spineTransform, Face == 1 ? ScenarioFace.left : ScenarioFace.right);
		CharacterDic[Tag] = data;
		return data;
	}

	protected ScenarioBasicData GetCharacterData(int Tag)
	{
		ScenarioBasicData data;
		CharacterDic.TryGetValue(Tag, out data);
		return data;
	}

	/// <summary>
	/// 바로 옮긴다 (moveBy : 지금 위치에서 만큼)
	/// </summary>
	protected void SetTargetPosition(ScenarioBasicData Data, Vector3 Pos, ScenarioMoveType MoveType, ScenarioFace Face = ScenarioFace.right)
	{
		if (Data == null)
			return;
		// moveBy adds Pos to the current position, and any other type places the spine at Pos.
		// Face defaults to right, so a call without Face turns the character right.
		Data.spineTransform.localPosition = MoveType == ScenarioMoveType.moveBy ? Data.spineTransform.localPosition + Pos : Pos;
		SetSpineFaceTo(Data.spineTransform, Face);
	}

	/// <summary>
	/// Duration 동안 Pos 로 걸어간다 (IsMoveAnimation 이면 걷는 동안 "move" 동작)
	/// </summary>
	protected void SetMoveTo(ScenarioBasicData Data, Vector3 Pos, float Duration, ScenarioEaseType Ease = ScenarioEaseType.linear, bool IsMoveAnimation = false)
	{
		MoveCharacter(Data, ActionType.actionTo, Pos, Duration, Ease, IsMoveAnimation);
	}

	/// <summary>
	/// Duration 동안 Pos 만큼 걸어간다
	/// </summary>
	protected void SetMoveBy(ScenarioBasicData Data, Vector3 Pos, float Duration, ScenarioEaseType Ease = ScenarioEaseType.linear, bool IsMoveAnimation = false)
	{
		MoveCharacter(Data, ActionType.actionBy, Pos, Duration, Ease, IsMoveAnimation);
	}

	private void MoveCharacter(ScenarioBasicData Data, ActionType Type, Vector3 Pos, float Duration, ScenarioEaseType Ease, bool IsMoveAnimation)
	{
		if (Data == null)
			return;
		ActionFinishDelegate finish = null;
		// The walk animation starts now and the finish callback sets it back to idle when the move
		// ends.
		if (IsMoveAnimation)
		{
			Data.SetAnimation("move", 0);
			finish = target => Data.SetAnimation("idle", 0);
		}
		Data.commonAction.ActionMove(ActionKind.move, Type, ToActionEase(Ease), Data.commonCached, Pos, 0f, Duration, finish, false);
	}

	/// <summary>
	/// 보는 방향 (스파인 가로 크기의 부호)
	/// </summary>
	protected void SetSpineFaceTo(Transform Target, ScenarioFace Face)
	{
		Vector3 scale = Target.localScale;
		// Only the sign changes. For example, x 1.2 facing left becomes -1.2, and -1.2 facing
		// right becomes 1.2.
		scale.x = Mathf.Abs(scale.x) * (Face == ScenarioFace.right ? 1f : -1f);
		Target.localScale = scale;
	}

	/// <summary>
	/// 아래에 선 캐릭터가 앞에 그려지게 순서를 다시 정한다
	/// </summary>
	protected void SetOrderInfos()
	{
		List<ScenarioBasicData> list = new List<ScenarioBasicData>(CharacterDic.Values);
		// Entries whose spine object is gone are skipped.
		list.RemoveAll(data => data.spineGameobj == null);
		// Higher spines come first and get lower orders. For example, with the panel at 10, a
		// spine at y 0 gets 11 and one at y -120 gets 12, so it is drawn in front.
		list.Sort((a, b) => b.spineTransform.localPosition.y.CompareTo(a.spineTransform.localPosition.y));
		for (int i = 0; i < list.Count; i++)
		{
			list[i].spineSortingOrder = characterAreaPanel.sortingOrder + i + 1;
			if (list[i].spineSkeleton != null && list[i].spineSkeleton.cachedRenderer != null)
				list[i].spineSkeleton.cachedRenderer.sortingOrder = list[i].spineSortingOrder;
		}
	}
	#endregion

	#region 화면
	protected void SetViewMoveTo(Vector3 Pos, float Duration, ScenarioEaseType Ease = ScenarioEaseType.linear)
	{
		ViewAction.ActionMove(ActionKind.move, ActionType.actionTo, ToActionEase(Ease), ViewCached, Pos, 0f, Duration);
	}

	protected void SetViewMoveBy(Vector3 Pos, float Duration, ScenarioEaseType Ease = ScenarioEaseType.linear)
	{
		ViewAction.ActionMove(ActionKind.move, ActionType.actionBy, ToActionEase(Ease), ViewCached, Pos, 0f, Duration);
	}

	/// <summary>
	/// 화면 확대 (Scale 배로)
	/// </summary>
	protected void SetViewZoom(ScenarioEaseType Ease, float Scale, float Duration)
	{
		ViewAction.ActionScale(ActionKind.scale, ActionType.actionTo, ToActionEase(Ease), ViewCached, new Vector3(Scale, Scale, 1f), 0f, Duration);
	}

	/// <summary>
	/// 화면 흔들기
	/// </summary>
	protected void SetShake(float Duration, float Amount, bool IsForce = false)
	{
		NGUITools.AddMissingComponent<ShakeScript>(characterAreaPanel.cachedGameObject).setShake(Duration, Amount, IsForce, true);
	}

	private Common_Cached ViewCached
	{
		// The component is added on first use and the same one is returned afterwards.
		get { return NGUITools.AddMissingComponent<Common_Cached>(characterAreaPanel.cachedGameObject); }
	}

	private Common_Action ViewAction
	{
		get { return NGUITools.AddMissingComponent<Common_Action>(characterAreaPanel.cachedGameObject); }
	}

	private static ActionEaseType ToActionEase(ScenarioEaseType Ease)
	{
		switch (Ease)
		{
			case ScenarioEaseType.easeIn: return ActionEaseType.easeIn;
			case ScenarioEaseType.easeOut: return ActionEaseType.easeOut;
			case ScenarioEaseType.easeInOut: return ActionEaseType.easeInOut;
			// Any other ease value maps to linear.
			default: return ActionEaseType.linear;
		}
	}
	#endregion

	#region 연출 오브젝트
	/// <summary>
	/// 그림 연출 오브젝트. IsFullScreen 이면 화면을 덮는다. Depth 는 캐릭터 판에서의 앞뒤, Tag 는 찾을 번호
	/// </summary>
	protected AbleSprite GetAbleSprite(string AtlasName, string SpriteName, bool IsFullScreen = false, int Depth = 0, int Tag = 0)
	{
		AbleSprite obj = GetAbleObject<AbleSprite>(ScenarioEffectObj.ScenarioEffectObjType.SpriteObj, Depth, Tag);
		// A reused object may already carry its sprite, so it is added only once.
		if (obj.ThisSprite == null)
		{
			obj.ThisSprite = NGUITools.AddMissingComponent<UISprite>(obj.cachedGameObject);
			obj.ThisWiget = obj.ThisSprite;
		}
		obj.ThisSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(AtlasName, AtlasName);
		obj.ThisSprite.spriteName = SpriteName;
		obj.ThisSprite.color = Color.white;
		obj.ThisSprite.alpha = 1f;
		if (IsFullScreen)
		{
			Vector2 screen = SingleInstance<PopupManager>.Instance.ScreenSize;
			// The extra 10 units cover rounding at the edges. For example, a 1280x720 screen gives
			// a 1290x730 sprite.
			obj.ThisSprite.width = Mathf.CeilToInt(screen.x) + 10;
			obj.ThisSprite.height = Mathf.CeilToInt(screen.y) + 10;
		}
		return obj;
	}

	/// <summary>
	/// 글 연출 오브젝트
	/// </summary>
	protected ScenarioEffectObj GetAbleLabel(string Text, NGUIText.Alignment Alignment = NGUIText.Alignment.Center, int Width = 1000)
	{
		// Labels always use Depth 1 and Tag 0, so they draw one order above the character panel.
		ScenarioEffectObj obj = GetAbleObject<ScenarioEffectObj>(ScenarioEffectObj.ScenarioEffectObjType.LabelObj, 1, 0);
		if (obj.ThisLabel == null)
		{
			obj.ThisLabel = NGUITools.AddMissingComponent<UILabel>(obj.cachedGameObject);
			obj.ThisWiget = obj.ThisLabel;
		}
		obj.ThisLabel.alignment = Alignment;
		obj.ThisLabel.width = Width;
		obj.ThisLabel.text = Text;
		obj.ThisLabel.color = Color.white;
		obj.ThisLabel.alpha = 1f;
		return obj;
	}

	// 쉬고 있는 같은 종류 오브젝트를 쓰거나 새로 만든다
	private T GetAbleObject<T>(ScenarioEffectObj.ScenarioEffectObjType Type, int Depth, int Tag) where T : ScenarioEffectObj
	{
		// Only an idle object (IsAble false) of the same effect type and class is reused;
		// otherwise a new child of the popup is made.
		T obj = EffectObjList.Find(target => !target.IsAble && target.Type == Type && target is T) as T;
		if (obj == null)
		{
			obj = NGUITools.AddChild(cachedGameObject).AddComponent<T>();
			obj.Type = Type;
			obj.thisPanel = NGUITools.AddMissingComponent<UIPanel>(obj.cachedGameObject);
			obj.ThisCommonAction = NGUITools.AddMissingComponent<Common_Action>(obj.cachedGameObject);
			EffectObjList.Add(obj);
		}
		obj.IsAble = true;
		obj.Tag = Tag;
		obj.cachedGameObject.SetActive(true);
		obj.cachedTransform.localPosition = Vector3.zero;
		obj.cachedTransform.localScale = Vector3.one;
		// Depth is added to the character panel's order. For example, a panel at 10 with Depth 2
		// gives 12.
		obj.thisPanel.sortingOrder = characterAreaPanel.sortingOrder + Depth;
		// Every handout is appended, so a reused object appears once for each time it is handed
		// out.
		UsedObjList.Add(obj);
		return obj;
	}

	/// <summary>
	/// Index 번째로 꺼낸 연출 오브젝트
	/// </summary>
	protected ScenarioEffectObj GetUsedObject(int Index)
	{
		// An index out of range returns null instead of throwing.
		return Index >= 0 && Index < UsedObjList.Count ? UsedObjList[Index] : null;
	}

	/// <summary>
	/// Tag 번 연출 오브젝트
	/// </summary>
	protected ScenarioEffectObj GetUsedObjectTag(int Tag)
	{
		// Returns the first handout with this tag. Labels all carry tag 0, so tag 0 can match any
		// of them.
		return UsedObjList.Find(target => target.Tag == Tag);
	}
	#endregion
}
