/*
 * Shakes the cached transform for a set time by offsetting its x and y every frame by a random
 * vector inside a sphere around a position that is sampled each frame, then snaps back to the
 * first saved start position. setShake records the start position and starts the shake coroutine,
 * plus an optional ramp that grows the strength from 0.1 to 1. setShakeStop ends the shake and can
 * remove this component. Coroutines are started and stopped by string name so that they can be
 * stopped by name.
 */
using System.Collections;
using UnityEngine;

public class ShakeScript : Common_Cached
{
    float shakeAmount = 0.7f;
    private bool isAutoRemove = false;

    bool isShaking = false;
    bool isShakeDelay = false;
    float increaseShakeValue = 1.0f;
    float increaseShakeDuration = 0;

    Transform transformObj;
    Vector3 traceLocalPos;
    Vector3 shakeStartPos;
    bool isSaveStartPos = false;

    IEnumerator TraceTransformPosRator()
    {
        while (true)
        {
            traceLocalPos = transformObj.localPosition;
            yield return null;
        }
    }

    void traceTrasnformPos()                       //부모 Transform Position을 추적하여 부모가 움직여도 흔들리도록
    {
        // Caches the transform that the shake loop writes to and that setShakeStop restores.
        transformObj = cachedTransform;
        traceLocalPos = cachedTransform.localPosition;

        // The start position is saved only on the first shake, so every later shake and stop
        // returns to that original spot.
        if (isSaveStartPos == false)
        {
            isSaveStartPos = true;
            shakeStartPos = transform.localPosition;
        } 

        transform.localPosition = shakeStartPos;
        StopCoroutine("TraceTransformPosRator");
        StartCoroutine("TraceTransformPosRator");
    }

    /// <summary>
    /// Stops the four coroutines by name. This only affects coroutines that were started by string
    /// name, as every one in this class is.
    /// </summary>
    public void initRators()
    {
        StopCoroutine("TraceTransformPosRator");
        StopCoroutine("shakeAct");
        StopCoroutine("shakeDelay");
        StopCoroutine("increaseShakeActRator");
    }

    public void setShake(float duration, float amount = 0.7f, bool isForce = false, bool autoRemove = false, float increaseShakeTime = 0)
    {
        // Without isForce, a call made while a shake is running is ignored. With isForce, the
        // running shake is restarted with the new settings.
        if (isForce == false)
        {
            if (isShaking == true || isShakeDelay == true)
            {
                return;
            }
        }

        traceTrasnformPos();

		isShaking = true;
        isAutoRemove = autoRemove;

        shakeAmount = amount;

        increaseShakeDuration = increaseShakeTime;
        increaseShakeValue = 1.0f;
        initRators();
        StartCoroutine("shakeAct", duration);
        // When increaseShakeTime is 0 or less, no ramp runs and the strength stays at the full
        // multiplier of 1.
        if(increaseShakeDuration > 0)
        {
            increaseShakeValue = 0.0f;
            StartCoroutine("increaseShakeActRator");
        }
    }

	public void setShakeStop()
	{
        StopCoroutine("TraceTransformPosRator");
        StopCoroutine("shakeAct");
        isShaking = false;
		transformObj.localPosition = shakeStartPos;

		if (isAutoRemove == true)
			Destroy(this);
	}

	IEnumerator shakeDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		isShakeDelay = false;
	}

    IEnumerator shakeAct(float time)
    {
        isShaking = true;
        float timer = 0;

        while (true)
        {
            // Uses unscaled time, so the shake duration ignores Time.timeScale, for example during
            // a pause.
            timer += Time.unscaledDeltaTime;
            Vector3 shakeVector = new Vector3(0, 0, 0);

            shakeVector = Random.insideUnitSphere * shakeAmount * increaseShakeValue;       //구체 모양의 범위-1~+1까지의 3차원 랜덤 벡터를 x축과 y축에 적용합니다.
            // z is always forced to 0 while shaking.
            transformObj.localPosition = new Vector3(traceLocalPos.x + shakeVector.x, traceLocalPos.y + shakeVector.y, 0);

            if (timer >= time)
            {
                setShakeStop();
            }
            yield return null;
        }
    }

     IEnumerator increaseShakeActRator()                   //쉐이킹중 증가하는 루틴
     {
        float startValue = 0.1f;
        float endValue = 1.0f;
        float duration = increaseShakeDuration;
        float lerpValue = 0;
        float t = 0;
        float timer = 0;

        while (true)
        {
            bool isFinish = false;

            // The ramp uses scaled deltaTime, unlike shakeAct, so its speed follows
            // Time.timeScale.
            timer += Time.deltaTime;

            if (timer > duration)
            {
                // Clamping the timer makes the last step land exactly on endValue. For example,
                // with duration 2 and the timer at 1, t is 0.5 and the strength is 0.55.
                timer = duration;
                isFinish = true;
            }

            t = timer / (float)duration;
            lerpValue = Mathf.Lerp(startValue, endValue, t);                //linear interpolation 처리
            increaseShakeValue = lerpValue;

            if (isFinish == true)
                break;

            yield return null;
        }
     }
}
