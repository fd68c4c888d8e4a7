/*
 * Base component that caches its GameObject, Transform and Renderer on first access so later
 * accesses reuse the stored reference. MoveLocalPos shifts the local position by an offset
 * relative to the current one.
 */
using UnityEngine;

[AddComponentMenu("Common/Cached")]

public class Common_Cached : UnityEngine.MonoBehaviour
{
	//=========================================================================
	// cache
	//=========================================================================
	protected GameObject mGo;
    public GameObject cachedGameObject
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed object as null, so the lookup
            // is repeated in that case.
            if (mGo == null)
            {
                mGo = gameObject;
            }
            return mGo;
        }
    }
    protected Transform mTrans;
    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    protected Renderer mRender;
    public Renderer cachedRenderer
    {
        get
        {
            if (mRender == null)
            {
                // GetComponent returns null when there is no Renderer, so then the lookup runs
                // again on every access.
                mRender = GetComponent<Renderer>();
            }
            return mRender;
        }
    }

    //=========================================================================
    // 이동 함수
    //=========================================================================

    public void MoveLocalPos(float x, float y, float z)
    {
        cachedTransform.localPosition += new Vector3(x, y, z);
    }
}
