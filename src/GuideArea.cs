/*
 * Shows a guide highlight: it starts fully transparent, then fades a background in and marks a
 * position with an effect and arrow.
 */
using UnityEngine;

public class GuideArea : MonoBehaviour 
{
    private UISprite BgSprite;
    private UISprite GuideEffect;
    private UISprite GuideArrow;

    // Use this for initialization
    void Start() 
    {
        BgSprite = transform.Find("BgSprite").GetComponent<UISprite>();
        GuideEffect = transform.Find("GuideEffectSprite").GetComponent<UISprite>();
        GuideArrow = transform.Find("GuideSprite").GetComponent<UISprite>();

        BgSprite.alpha = 0;
        GuideEffect.alpha = 0;
        GuideArrow.alpha = 0;
    }

    /// <summary>
    /// Position is in world space, and both the effect and the arrow move to it.
    /// </summary>
    public void SetGuideFocus(float toBgAlpha, Vector3 guidePos)
    {
        BgSprite.alpha = toBgAlpha;
        GuideEffect.alpha = 1;
        GuideArrow.alpha = 1;
        GuideEffect.transform.position = guidePos;
        GuideArrow.transform.position = guidePos;
    }
}
