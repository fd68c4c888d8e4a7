/*
 * Stores a guild emblem's background, symbol and colour numbers and sets its two sprite names from
 * them; the getters return the last values that were passed in.
 */
using UnityEngine;

public class GuildEmblem : Common_Init
{
    public int EmblemBg
    {
        get
        {
            return emblemBg;
        }
    }
    public int EmblemColorType
    {
        get
        {
            return emblemColorType;
        }
    }
    public int EmblemMarkNo
    {
        get
        {
            return emblemMarkNo;
        }
    }

    private int emblemBg;
    private int emblemMarkNo;
    private int emblemColorType;

    [SerializeField]
    private UISprite emblemBgSprite;
    [SerializeField]
    private UISprite emblemMarkSprite;

    protected override void onInit()
    {
        base.onInit();
    }

    protected override void onStart()
    {
        base.onStart();
    }

    /// <summary>
    /// The symbol sprite name puts colour before symbol: with bg 2, symbol 5 and color 1, the
    /// formats give emblem_bg_2 and emblem_symbol_1_5. Both names are built through the shared
    /// CommonNew.StrBuilder2.
    /// </summary>
    public void SetEmblemMark(int bg, int symbol, int color)
    {
        emblemBg = bg;
        emblemMarkNo = symbol;
        emblemColorType = color;

        string emblemBgString = "emblem_bg_{0}";
        string emblemMarkString = "emblem_symbol_{0}_{1}";

        emblemBgSprite.spriteName = CommonNew.StrBuilder2.AppendFormat(emblemBgString, emblemBg).ToString(); 
        emblemMarkSprite.spriteName = CommonNew.StrBuilder2.AppendFormat(emblemMarkString, emblemColorType, emblemMarkNo).ToString();
    }
}
