/*
 * Draws one tab in a book tab list. setCell stores the tab, which puts its name on the label. It
 * marks the tab selected when it equals the selected tab, showing the background and the dark
 * label colour. The clear sprite is shown when IsAllClear is true.
 */
using UnityEngine;

public class Cell_CreatureBookTab : Common_Init
{
    public UILabel AreaNameLabel;
    public UIButton Button;
    public UISprite BgSprite;
    public UISprite ClearSprite;

    private Popup_Squad.BookTab _UserBookTab;

    private static Color SelectColor = new Color(56 / 255f, 34 / 255f, 12 / 255f);
    private static Color UnSelectColor = new Color(166 / 255f, 122 / 255f, 97 / 255f);

    public Popup_Squad.BookTab UserBookTab
    {
        get { return _UserBookTab; }
        set
        {
            _UserBookTab = value; 
            // For a null tab the label keeps its previous text.
            if (UserBookTab != null)
            {
                AreaNameLabel.text = UserBookTab.BookName;
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();
        // The background starts hidden; setCell shows it only on the selected tab.
        BgSprite.cachedGameObject.SetActive(false);
    }

    public void setCell(Popup_Squad.BookTab BookTab, Popup_Squad.BookTab SelectBookTab, bool IsAllClear)
    {
        UserBookTab = BookTab;

        // Selection is decided by == between the two tab values.
        bool IsSelect = BookTab == SelectBookTab;
        
        BgSprite.cachedGameObject.SetActive(IsSelect);
        AreaNameLabel.color = IsSelect ? SelectColor : UnSelectColor;
        ClearSprite.cachedGameObject.SetActive(IsAllClear);
    }
        
}
