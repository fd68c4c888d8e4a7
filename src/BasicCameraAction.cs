/*
 * Plays queued camera effects for a battle scene: moves, orthographic zooms, screen shakes and
 * animation-speed changes for registered skeletons. Each effect type has its own list that works
 * as a FIFO queue. Its own coroutine takes the head entry, waits out its delay, plays it over its
 * duration, removes it and then starts the next one. The four tracks run in parallel. When a track
 * empties, CheckAllActionFinish tests whether all four are empty and, if so, resets the skeleton
 * speed rates. Callers fill the lists after SetBasicStartMotionCamera and then call
 * StartCameraAction; Start must already have run, because it creates the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// One queued animation-speed change. The speed always eases from 1 toward timeScaleValue over
/// duration, after delay; both are counted in battle-speed-scaled time.
/// </summary>
public class TimeScaleData
{
    public CameraEaseType easeType;
    public float timeScaleValue;
    public float delay;
    public float duration;

    public TimeScaleData(float timeValue, float delay, float duration, CameraEaseType easeType = CameraEaseType.lineer)
    {
        this.easeType = easeType;
        timeScaleValue = timeValue;
        this.delay = delay;
        this.duration = duration;
    }
}
/// <summary>
/// One queued camera move. With moveBy, movePos is an offset added to the camera's local position
/// when the move begins; otherwise it is the target local position.
/// </summary>
public class CameraMoveData
{
    public CameraMoveType moveType;
    public CameraEaseType easeType;
    public Vector3 movePos;
    public float delay;
    public float duration;

    public CameraMoveData(Vector3 movePos, float delay, float duration, CameraMoveType moveType, CameraEaseType easeType = CameraEaseType.lineer)
    {
        this.moveType = moveType;
        this.easeType = easeType;
        this.movePos = movePos;
        this.delay = delay;
        this.duration = duration;
    }
}
/// <summary>
/// One queued orthographic-size change. With zoomBy, zoomValue is added to the size the camera has
/// when the zoom begins; otherwise it is the final size.
/// </summary>
public class CameraZoomData
{
    public CameraZoomType zoomType;
    public CameraEaseType easeType;
    public float zoomValue;
    public float delay;
    public float duration;

    public CameraZoomData(float zoomValue, float delay, float duration, CameraZoomType zoomType, CameraEaseType easeType = CameraEaseType.lineer)
    {
        this.zoomType = zoomType;
        this.easeType = easeType;
        this.zoomValue = zoomValue;
        this.delay = delay;
        this.duration = duration;
    }
}
/// <summary>
/// One queued shake. shakeValue is the radius of the random offset, and duration is measured in
/// real unscaled seconds.
/// </summary>
public class ViewShakeData
{
    public float shakeValue;
    public float delay;
    public float duration;

    public ViewShakeData(float shakeValue, float delay, float duration)
    {
        this.shakeValue = shakeValue;
        this.delay = delay;
        this.duration = duration;
    }
}


public class BasicCameraAction : MonoBehaviour
{
    /// <summary>
    /// Looked up through the BattleDataManager singleton on every access; nothing is cached.
    /// </summary>
    public SceneControl sceneControl { get { return SingleInstance<BattleDataManager>.Instance.getSceneControl(); } }

    protected float basicCameraSize;

    public FollowCamera followCamera;
    public Transform PlayGameObjTransform;
    public Transform StageObjTransform;

    /// <summary>
    /// Moved by MoveActionRator and read for moveBy offsets, so it must be non-null before a move
    /// entry is started.
    /// </summary>
    protected Transform cameraTransform;

    protected bool isFinishFuncCall;
    protected CreatureBasic targetCreature;
    /// <summary>
    /// 1 when the target belongs to the origin alliance and -1 otherwise, so offsets can be
    /// mirrored per side.
    /// </summary>
    protected float faceValue;

    /// <summary>
    /// Each list is consumed from index 0; the running coroutine removes its entry only when it
    /// finishes.
    /// </summary>
    protected List<TimeScaleData> TimeScaleList;
    protected List<CameraMoveData> CameraMoveList;
    protected List<CameraZoomData> CameraZoomList;
    protected List<ViewShakeData> ViewShakeList;
    /// <summary>
    /// Handles of the coroutine currently playing on each track, kept so CheckAllActionFinishForce
    /// can stop them.
    /// </summary>
    private IEnumerator moveRator;
    private IEnumerator zoomRator;
    private IEnumerator viewRator;
    private IEnumerator timeRator;


    /// <summary>
    /// When true, delays and eased progress keep advancing while the battle is paused.
    /// </summary>
    protected bool IsIgnoreGamePauseStatus;


    /// <summary>
    /// Skeletons whose timeScaleRate follows TimeScaleRate. Start replaces this list with an empty
    /// one, so entries assigned before Start are dropped. ClearSkeletonRate also empties it, so
    /// skeletons must be added again for each motion.
    /// </summary>
    public List<SkeletonAnimation> TimeScaleRateSkeletons;
    private float TimeScaleRate;

    private int debugCameraMoveCount;
    private int debugCameraZoomCount;
    private int debugTimeScaleDataCount;
    private int debugViewShakeDataCount;

    /// <summary>
    /// Allocates every queue here, so no queue method can be used before this object's Start has
    /// run.
    /// </summary>
    void Start()
    {
        basicCameraSize = 1.3f;

        CameraMoveList = new List<CameraMoveData>();
        CameraZoomList = new List<CameraZoomData>();
        ViewShakeList = new List<ViewShakeData>();
        TimeScaleList = new List<TimeScaleData>();
        TimeScaleRateSkeletons = new List<SkeletonAnimation>();

        TimeScaleRate = 1f;
        IsIgnoreGamePauseStatus = false;
    }

    /// <summary>
    /// Prepares a new motion but starts nothing. It resets the counters, restores and drops the
    /// skeletons left from the previous motion, and sets faceValue to -1 for targets outside the
    /// origin alliance. StartCameraAction must be called after the queues are filled.
    /// </summary>
    public virtual void SetBasicStartMotionCamera(CreatureBasic target, bool isFinishCall = true)
    {
        debugCameraMoveCount = 0;
        debugCameraZoomCount = 0;
        debugTimeScaleDataCount = 0;
        debugViewShakeDataCount = 0;

        ClearSkeletonRate();
        isFinishFuncCall = isFinishCall;

        targetCreature = target;

        faceValue = 1;
        if (!targetCreature.isOriginAliance())
        {
            faceValue *= -1f;
        }
    }
    /// <summary>
    /// Returns true only when all four queues are empty; the skeleton reset happens as a side
    /// effect at that moment.
    /// </summary>
    protected virtual bool CheckAllActionFinish()
    {
        bool result = false;

        if (CameraMoveList.Count == 0 && CameraZoomList.Count == 0 && ViewShakeList.Count == 0 && TimeScaleList.Count == 0)
        {
            ClearSkeletonRate();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Stops the coroutine each track last started, then empties the queues so no chained entry can
    /// start. Camera position, size and shake offsets stay wherever the stopped coroutines left
    /// them; only the skeleton rates are reset to 1.
    /// </summary>
    public void CheckAllActionFinishForce()
    {
        if (moveRator != null)
        {
            StopCoroutine(moveRator);
        }
        if (viewRator != null)
        {
            StopCoroutine(viewRator);
        }
        if (zoomRator != null)
        {
            StopCoroutine(zoomRator);
        }
        if (timeRator != null)
        {
            StopCoroutine(timeRator);
        }

        CameraMoveList.Clear();
        CameraZoomList.Clear();
        ViewShakeList.Clear();
        TimeScaleList.Clear();

        CheckAllActionFinish();
    }

    /// <summary>
    /// Starts each non-empty track once. Each track then chains itself through its Next*TrigerFunc,
    /// so this should run once per filled set of queues.
    /// </summary>
    protected void StartCameraAction()
    {
        if (CameraMoveList.Count > 0)
            NextMoveTrigerFunc();
        if (CameraZoomList.Count > 0)
            NextZoomTrigerFunc();
        if (ViewShakeList.Count > 0)
            NextViewShakeTrigerFunc();
        if (TimeScaleList.Count > 0)
            NextTimeScaleTrigerFunc();
    }

    private void DebugFunc(int kind)
    {
    }

    /// <summary>
    /// Plays the queue head if there is one. An empty queue means this track is done, so the
    /// all-finished check runs.
    /// </summary>
    private void NextMoveTrigerFunc()
    {
        if (CameraMoveList.Count > 0)
        {
            DebugFunc(1);
            moveRator = MoveActionRator(cameraTransform, CameraMoveList[0]);
            StartCoroutine(moveRator);
        }
        else
        {
            CheckAllActionFinish();
        }
    }

    private void NextZoomTrigerFunc()
    {
        if (CameraZoomList.Count > 0)
        {
            DebugFunc(2);

            zoomRator = ZoomActionRator(followCamera.thisCamera, CameraZoomList[0]);
            StartCoroutine(zoomRator);
        }
        else
        {
            CheckAllActionFinish();
        }
    }

    private void NextTimeScaleTrigerFunc()
    {
        if (TimeScaleList.Count > 0)
        {
            DebugFunc(3);

            timeRator = TimeScaleRator(TimeScaleList[0]);
            StartCoroutine(timeRator);
        }
        else
        {
            // Resets the skeleton rates as soon as the speed track empties, even while other
            // tracks are still playing.
            ClearSkeletonRate();
            CheckAllActionFinish();
        }
    }

    private void NextViewShakeTrigerFunc()
    {
        if (ViewShakeList.Count > 0)
        {
            DebugFunc(4);

            viewRator = ViewShakeRator(ViewShakeList[0]);
            StartCoroutine(viewRator);
        }
        else
        {
            CheckAllActionFinish();
        }
    }

    /// <summary>
    /// Advances a timer by real frame time multiplied by the battle speed, and only while the game
    /// is not paused or pauses are ignored. Example: 0.016 s at speed 2 adds 0.032; while paused
    /// without the ignore flag, it adds nothing.
    /// </summary>
    private void DeltaTimeControlInfo(ref float delayTime)
    {
        if (IsIgnoreGamePauseStatus || !SingleInstance<BattleStageManager>.Instance.isPlayGamePause)
        {
            delayTime += Time.unscaledDeltaTime * SingleInstance<GameManager>.Instance.BattleSpeedValue();
        }
    }

    private IEnumerator MoveActionRator(Transform targetTransform, CameraMoveData moveData)
    {
        float delayTime = 0;
        // Delay phase. A delay of 0 passes on the first iteration without yielding, so the move
        // starts in the same frame.
        while (true)
        {
            DeltaTimeControlInfo(ref delayTime);
            if (delayTime >= moveData.delay)
            {
                break;
            }

            yield return null;
        }

        float lerpTime = moveData.duration;
        float currentLerpTime = 0f;

        Vector3 startPos = targetTransform.localPosition;
        Vector3 toPos = moveData.movePos;
        // startPos and the moveBy base are both taken when the delay ends, so a preceding move has
        // already settled.
        if (moveData.moveType == CameraMoveType.moveBy)
        {
            toPos += cameraTransform.localPosition;
        }

        // In 3D mode the target y is rebuilt for both move types: it becomes 0.27 of movePos.y
        // plus the current y. Example: movePos.y 100 from y 20 gives 47.
        if (CreatureBasic.Is3DConverting)
        {
            toPos.y = (moveData.movePos.y * 0.27f) + cameraTransform.localPosition.y;
        }

        Vector3 finishPos = toPos;

        while (true)
        {
            bool isFinish = false;

            DeltaTimeControlInfo(ref currentLerpTime);
            // Clamping to lerpTime makes the last frame use t exactly 1 before the position is
            // snapped.
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            // Remaps linear progress; lineer and any other value keep t unchanged. At t 0.5,
            // easeIn gives about 0.293, easeOut about 0.707 and easeInOut (smoothstep) 0.5. At t
            // 0.25, smoothstep gives 0.15625.
            switch (moveData.easeType)
            {
                case CameraEaseType.easeIn:
                    t = 1 - Mathf.Cos(t * Mathf.PI * .5f);
                    break;
                case CameraEaseType.easeOut:
                    t = Mathf.Sin(t * Mathf.PI * .5f);
                    break;
                case CameraEaseType.easeInOut:
                    t = t * t * (3f - 2f * t);
                    break;
            }

            targetTransform.localPosition = Vector3.Lerp(startPos, finishPos, t);

            // Keeps the follow camera's stored y in step so it does not pull the camera back
            // during the move.
            if (CreatureBasic.Is3DConverting)
            {
                followCamera.fYCam = targetTransform.localPosition.y;
            }

            if (isFinish)
            {
                // The head is removed before chaining, so NextMoveTrigerFunc sees the following
                // entry at index 0.
                if (CameraMoveList.Count > 0)
                {
                    CameraMoveList.RemoveAt(0);
                }

                targetTransform.localPosition = finishPos;
                NextMoveTrigerFunc();
                break;
            }

            yield return null;
        }
    }

    private IEnumerator ZoomActionRator(Camera targetCamera, CameraZoomData zoomData)
    {
        float delayTime = 0;
        while (true)
        {
            DeltaTimeControlInfo(ref delayTime);
            if (delayTime >= zoomData.delay)
            {
                break;
            }

            yield return null;
        }

        float lerpTime = zoomData.duration;
        float currentLerpTime = 0f;

        float startValue = targetCamera.orthographicSize;
        Vector3 startPos = followCamera.cachedTransform.localPosition;
        Vector3 toPos = ConvertZoomDataToPos(zoomData.zoomValue);
        Vector3 finishPos = toPos;

        // Example for zoomBy: a current size of 1.3 with a zoomValue of -0.3 finishes at 1.0.
        float finishVaue = zoomData.zoomValue;
        if (zoomData.zoomType == CameraZoomType.zoomBy)
        {
            finishVaue += startValue;
        }


        while (true)
        {
            // The mode is checked every frame, so a change of 3D mode mid-zoom switches branches.
            if (CreatureBasic.Is3DConverting)
            {
                bool isFinish = false;

                DeltaTimeControlInfo(ref currentLerpTime);
                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                    isFinish = true;
                }

                float t = currentLerpTime / lerpTime;
                switch (zoomData.easeType)
                {
                    case CameraEaseType.easeIn:
                        t = 1 - Mathf.Cos(t * Mathf.PI * .5f);
                        break;
                    case CameraEaseType.easeOut:
                        t = Mathf.Sin(t * Mathf.PI * .5f);
                        break;
                    case CameraEaseType.easeInOut:
                        t = t * t * (3f - 2f * t);
                        break;
                }

                float fValueSize = Mathf.Lerp(startValue, finishVaue, t);

                // These read the size from before this frame's assignment, so the follow camera
                // lags one frame behind in this branch.
                followCamera.curZoom = targetCamera.orthographicSize;
                followCamera.targetZoom = targetCamera.orthographicSize;

                // When shrinking, fZcam rises only while it is at or below -980; when growing, it
                // falls only while it is at or above -1150. The step per frame is unscaled frame
                // time × finishVaue × 500, so 0.016 s at a finish size of 1.0 gives 8. The step
                // ignores pause and battle speed.
                if (fValueSize < targetCamera.orthographicSize)
                {
                    if (followCamera.fZcam <= -980)
                    {
                        followCamera.fZcam += Time.unscaledDeltaTime * finishVaue * 500;
                    }
                }
                else if (fValueSize > targetCamera.orthographicSize)
                {
                    if (followCamera.fZcam >= -1150)
                    {
                        followCamera.fZcam -= Time.unscaledDeltaTime * finishVaue * 500;
                    }
                }

                targetCamera.orthographicSize = fValueSize;
                float _fvalue = followCamera.fZcam + (finishVaue * t);

                if (isFinish)
                {
                    targetCamera.orthographicSize = finishVaue;
                    if (CameraZoomList.Count > 0)
                    {
                        CameraZoomList.RemoveAt(0);
                    }

                    NextZoomTrigerFunc();

                    break;
                }
            }
            else
            {
                bool isFinish = false;

                DeltaTimeControlInfo(ref currentLerpTime);
                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                    isFinish = true;
                }

                float t = currentLerpTime / lerpTime;
                switch (zoomData.easeType)
                {
                    case CameraEaseType.easeIn:
                        t = 1 - Mathf.Cos(t * Mathf.PI * .5f);
                        break;
                    case CameraEaseType.easeOut:
                        t = Mathf.Sin(t * Mathf.PI * .5f);
                        break;
                    case CameraEaseType.easeInOut:
                        t = t * t * (3f - 2f * t);
                        break;
                }

                // Outside 3D mode, only the size changes; the follow camera zoom is synced after
                // the assignment so it holds the new size.
                targetCamera.orthographicSize = Mathf.Lerp(startValue, finishVaue, t);

                followCamera.curZoom = targetCamera.orthographicSize;
                followCamera.targetZoom = targetCamera.orthographicSize;

                if (isFinish)
                {
                    if (CameraZoomList.Count > 0)
                    {
                        CameraZoomList.RemoveAt(0);
                    }

                    // Snaps to the exact final size and syncs the follow camera again, because the
                    // eased value may miss the target by a rounding margin.
                    targetCamera.orthographicSize = finishVaue;
                    followCamera.curZoom = targetCamera.orthographicSize;
                    followCamera.targetZoom = targetCamera.orthographicSize;

                    NextZoomTrigerFunc();

                    break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Maps a zoom value linearly to a camera depth, clamped to the range -1250 to -1100, and keeps
    /// the current x and y. Example: 1.9 gives -1200; 1.3 gives about -1151.05; 0.5 gives about
    /// -1085.79, which clamps to -1100.
    /// </summary>
    private Vector3 ConvertZoomDataToPos(float zoomValue)
    {
        Vector3 convPos = followCamera.cachedTransform.localPosition;

        convPos.z = ((-1200f * zoomValue / 1.9f) - (550 * (1.9f - zoomValue)));

        if (convPos.z > -1100)
        {
            convPos.z = -1100;
        }
        else if (convPos.z < -1250)
        {
            convPos.z = -1250;
        }

        return convPos;
    }

    private IEnumerator ViewShakeRator(ViewShakeData shakeData)
    {
        float delayTime = 0;

        while (true)
        {
            DeltaTimeControlInfo(ref delayTime);
            if (delayTime >= shakeData.delay)
            {
                break;
            }

            yield return null;
        }

        // timer is normalized progress from 0 to 1. Example: a duration of 0.5 gives speed 2, so
        // about 30 frames at 60 fps. Unlike the other tracks, this timer uses raw unscaled time,
        // so it ignores battle speed and pause.
        float timer = 0f;
        float speed = 1f / shakeData.duration;

        float prevTime = 0f;
        while (true)
        {
            timer += Time.unscaledDeltaTime * speed;

            // Frames with no elapsed real time leave timer unchanged and are skipped, so no new
            // offset is drawn that frame.
            if (timer > 0f && prevTime != timer)
            {
                prevTime = timer;

                Vector3 shakeVector = new Vector3(0, 0, 0);

                // A fresh random offset inside a sphere of radius shakeValue replaces both local
                // positions rather than being added to them. The roots therefore return to the
                // origin, not to any earlier position, when the shake ends.
                shakeVector = UnityEngine.Random.insideUnitSphere * shakeData.shakeValue;

                PlayGameObjTransform.localPosition = shakeVector;
                StageObjTransform.localPosition = shakeVector;
                if (timer >= 1f)
                {
                    if (ViewShakeList.Count > 0)
                    {
                        ViewShakeList.RemoveAt(0);
                    }

                    PlayGameObjTransform.localPosition = new Vector3(0, 0, 0);
                    StageObjTransform.localPosition = new Vector3(0, 0, 0);
                    NextViewShakeTrigerFunc();
                    break;
                }
            }
            yield return null;
        }
    }

    private IEnumerator TimeScaleRator(TimeScaleData timeData)
    {
        float delayTime = 0;
        while (true)
        {
            DeltaTimeControlInfo(ref delayTime);
            if (delayTime >= timeData.delay)
            {
                break;
            }

            yield return null;
        }

        float lerpTime = timeData.duration;
        float currentLerpTime = 0f;

        // Always starts from 1, not from the current rate, so a second queued entry jumps back to
        // normal speed before easing again.
        float startValue = 1f;
        float finishVaue = timeData.timeScaleValue;

        while (true)
        {
            bool isFinish = false;

            DeltaTimeControlInfo(ref currentLerpTime);
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            switch (timeData.easeType)
            {
                case CameraEaseType.easeIn:
                    t = 1 - Mathf.Cos(t * Mathf.PI * .5f);
                    break;
                case CameraEaseType.easeOut:
                    t = Mathf.Sin(t * Mathf.PI * .5f);
                    break;
                case CameraEaseType.easeInOut:
                    t = t * t * (3f - 2f * t);
                    break;
            }

            TimeScaleRate = Mathf.Lerp(startValue, finishVaue, t);

            // Pushes the eased rate to every registered skeleton each frame.
            UpdateSkeletonRate();

            if (isFinish)
            {
                TimeScaleRate = finishVaue;
                UpdateSkeletonRate();

                if (TimeScaleList.Count > 0)
                {
                    TimeScaleList.RemoveAt(0);
                }

                NextTimeScaleTrigerFunc();

                break;
            }

            yield return null;
        }
    }

    private void UpdateSkeletonRate()
    {
        for (int i = 0; i < TimeScaleRateSkeletons.Count; i++)
        {
            TimeScaleRateSkeletons[i].timeScaleRate = TimeScaleRate;
        }
    }

    /// <summary>
    /// Restores normal speed on every skeleton still alive, skipping destroyed entries, and then
    /// forgets all of them.
    /// </summary>
    private void ClearSkeletonRate()
    {
        for (int i = 0; i < TimeScaleRateSkeletons.Count; i++)
        {
            if (TimeScaleRateSkeletons[i] != null)
            {
                TimeScaleRateSkeletons[i].timeScaleRate = 1f;
            }
        }

        TimeScaleRateSkeletons.Clear();
    }
}
