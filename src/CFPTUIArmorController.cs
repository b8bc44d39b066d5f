/// <summary>
/// Shows current over max armor for the bound player.
/// </summary>
public class CFPTUIArmorController : CFPTUIPlayerBaseController {
    /// <summary>
    /// Armor indicator
    /// </summary>
    public UnityEngine.UI.Text ArmorIndicator;
    /// <summary>
    /// Max armor.
    /// </summary>
    protected float MaxArmor;

    /// <summary>
    /// Current armor.
    /// </summary>
    protected float CurrentArmor;

    //Public methods

    /// <summary>
    /// Main method to init the controller.
    /// </summary>
    /// <param name="forceInit">Bool to decide if force a init in case it's already init.</param>
    public override void Init(bool forceInit = false)
    {
        base.Init(forceInit);

        if (PlayerController != null)
        {
            // Max armor is read only at Init; current armor is re-read every frame.
            MaxArmor = PlayerController.Data.MaxData.Armor;
            CurrentArmor = PlayerController.Data.CurrentData.Armor;
        }

        Refresh();
    }

    /// <summary>
    /// On every frame refresh.
    /// </summary>
    protected virtual void Update()
    {
        if (IsInitialized)
        {
            //Refreshes
            Refresh();
        }
    }

    /// <summary>
    /// Use this method to refresh controller state.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        if (PlayerController != null)
        {
            CurrentArmor = PlayerController.Data.CurrentData.Armor;
        }

        if (ArmorIndicator != null)
        {
            // Float ToString without a format, so fractional armor shows in full, e.g. "12.5 /
            // 40".
            ArmorIndicator.text = CurrentArmor.ToString() + " / " + MaxArmor.ToString();
        }
    }
}
