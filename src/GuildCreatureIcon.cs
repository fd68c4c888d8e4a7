/*
 * Icon that shows a guild's order number; SetGuildOrder writes the integer as plain text, so 3
 * becomes "3".
 */
using UnityEngine;

public class GuildCreatureIcon : Common_Init
{
    // Component
    [SerializeField]
    private UISprite BgSprite;
    [SerializeField]
    private UILabel OrderLabel;

    protected override void onInit()
    {
        base.onInit();
    }

    protected override void onStart()
    {
        base.onStart();
    }

    public void SetGuildOrder(int order)
    {
        OrderLabel.text = order.ToString();
    }
}
