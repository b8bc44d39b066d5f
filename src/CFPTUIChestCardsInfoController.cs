/// <summary>
/// C F P T U I chest cards info controller.
/// </summary>
public class CFPTUIChestCardsInfoController : UIController
{
    #region Public Properties
    /// <summary>
    /// The chest data.
    /// </summary>
    public CFPTChestData ChestData;
    #endregion

    #region UIController
    /// <summary>
    /// Inits the subcontrollers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();
        Refresh();
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        // With no rarity configuration the refresh leaves the display unchanged.
        if (ChestData != null && ChestData.CardsRarityConfiguration != null && ChestData.CardsRarityConfiguration.Count > 0)
        {
        }
    }
    #endregion
}
