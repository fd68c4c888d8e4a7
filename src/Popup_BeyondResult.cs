/*
 * Result overlay for one creature. setEvent loads the creature's battle illustration into a masked
 * material, fills the info panel, hides the confirm button and parks the title banner at y 1200.
 * StartAnimation then drops the banner to y 60 with a one-second bounce that ignores time scale,
 * and FinishEvent shows the confirm button when it lands. setEvent must run before StartAnimation,
 * so the banner starts off-screen.
 */
using System.Collections;
using UnityEngine;

public class Popup_BeyondResult : PopupInstance<Popup_BeyondResult>
{
    public UITexture IllustTexture;

    public CreatureInfo Info;

    public UISprite BeyondBg;

    public UISprite BeyondTitleSprite;

    public UILabel SuccessAddRateLabel;

    public UISprite BgSprite;

    public UIButton ConfirmBtn;

    static Popup_BeyondResult()
    {
        PopupInstance<Popup_BeyondResult>._IsPreventTouch = true;
        PopupInstance<Popup_BeyondResult>._IsBg = false;
        PopupInstance<Popup_BeyondResult>._IsBgExit = false;
        PopupInstance<Popup_BeyondResult>._PopupName = "Prefabs/UI/Popup/Popup_Beyond/Popup_BeyondResult";
    }

    protected override void onInit()
    {
        base.onInit();
        this.BgSprite.alpha = SingleInstance<PopupManager>.Instance.PopupBgDefaultAlpha;
        // The mask material is copied, so setting its mainTexture later does not change the shared
        // asset.
        this.IllustTexture.material = new Material(Resources.Load<Material>("Texture/Beyond_Mask"));
    }

    public void setEvent(Ability creature)
    {
        // The atlas is named after the creature number and is used as both the bundle name and the
        // asset name.
        string assetName = CommonNew.StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", creature.mInfo.CharNo).ToString();
        this.IllustTexture.material.mainTexture = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(assetName, assetName, true, false).texture;
        this.Info.UserCreature = creature;
        this.ConfirmBtn.cachedGameObject.SetActive(false);
        this.BeyondBg.cachedTransform.localPosition = new Vector3(0f, 1200f, 0f);
        this.BeyondTitleSprite.spriteName = "failed_text";
        Beyond.BeyondInfoData beyondData = SingleInstance<ClientDataManager>.Instance.getBeyondData(creature.CharBeyond + 1);
        this.SuccessAddRateLabel.text = CommonNew.StrBuilder.AppendFormat("+{0}%", creature.CharBeyondAddRate).ToString();
    }

    public void StartAnimation()
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("looptype", iTween.LoopType.none);
        hashtable.Add("islocal", true);
        hashtable.Add("easetype", iTween.EaseType.easeOutBounce);
        hashtable.Add("time", 1f);
        hashtable.Add("ignoretimescale", true);
        hashtable.Add("position", new Vector3(0f, 60f, 0f));
        hashtable.Add("oncompletetarget", base.gameObject);
        // iTween calls FinishEvent by name on this GameObject, so renaming that method would stop
        // the confirm button from appearing.
        hashtable.Add("oncomplete", "FinishEvent");
        iTween.MoveTo(this.BeyondBg.cachedGameObject, hashtable);
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_SuccessFail", "fail", false, 1f);
    }

    private void FinishEvent()
    {
        this.ConfirmBtn.cachedGameObject.SetActive(true);
    }
}
