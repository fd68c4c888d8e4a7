/*
 * Stage level tab cell. Setting StageLevel fills the localized label, picks the tab sprites,
 * applies champion styling and re-sorts the widgets; IsOpen only shows or hides the open
 * background.
 */
using UnityEngine;
using SimpleJSON;

public class Cell_StageLevel : Common_Init
{
    public UISprite StageLevelBgSprite = null;

    public UILabel StageLevelLabel = null;

    public UISprite StageOpenBgSprite = null;
    public UILabel StageOpenLabel = null;

    public UIButton StageTabButton = null;
    public GameObject SortObj = null;

    public UISprite[] DecoSprites = null;

    public int StageLevel
    {
        set
        {
            StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("StageInfoLevel{0}", value).ToString());

            // Sprite names are one-based, with a literal "0" before the number: level 0 gives
            // scale_category_01_off, and level 2 gives scale_category_03_off.
            StageTabButton.BtnSprite.spriteName = CommonNew.StrBuilder1.AppendFormat("scale_category_0{0}_off", value+1).ToString();
            StageTabButton.normalSprite = StageTabButton.BtnSprite.spriteName;
            StageTabButton.disabledSprite = CommonNew.StrBuilder.AppendFormat("scale_category_0{0}_on", value + 1).ToString();

            bool IsChmapionLevel = Stage.IsChampionLevel(value);

            // Champion levels get white gradient text, and every other level gets plain text in
            // the default brown.
            Color LevelTextColor = IsChmapionLevel ? Color.white : DefaultLevelLabelColor;
            StageLevelLabel.color = LevelTextColor;
            StageLevelLabel.applyGradient = IsChmapionLevel;

            // The widgets under SortObj are re-sorted after the label text and color change.
            NGUIManager.WidgetsSort(SortObj, 5f, UIWidget.Pivot.Center);

            for (int Index = 0; Index < DecoSprites.Length; ++Index)
            {
                DecoSprites[Index].cachedGameObject.SetActive(IsChmapionLevel);
            }
        }
    }

    public bool IsOpen
    {
        set
        {
            StageOpenBgSprite.cachedGameObject.SetActive(value);
        }
    }

    /// <summary>
    /// This is RGB (56, 34, 12) on a 0–255 scale, used for levels that are not champion levels.
    /// </summary>
    private static Color DefaultLevelLabelColor = new Color(56f/255f,34f/255f,12f/255f);
}
