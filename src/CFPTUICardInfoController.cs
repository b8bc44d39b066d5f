/*
 * Card view that refreshes once at init and clears its inherited card and level data after each
 * base refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardInfoController : CFPTUICardBaseController
{
    protected override void InitControllers()
    {
        base.InitControllers();

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        cardData = null;
        cardLevelData = null;
    }
}
