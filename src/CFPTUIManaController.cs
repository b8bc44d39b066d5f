/*
 * Shows one player's mana as two fill bars, a floored counter and a regen rate. Once Init has
 * activated it, it polls the player's data every frame. Refresh derives the fills from CurrentMana
 * and MaxMana. The glow images depend on whether the bar is full or whether one of this player's
 * mana bonus cards is in play, which is tracked through the card deploy and destroy events.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIManaController : CFPTUIPlayerBaseController
{
    #region Properties

    public Image ManaBar;
    public Image ForegroundBar;
    public Image GlowImage;
    public Image CompletedBarGlowImage;
    /// <summary>
    /// Set to false at the start of Init and then to true through Activate; Update polls only while
    /// it is true.
    /// </summary>
    public bool IsActivated { get; protected set; }
    public Text Counter;
    public Text RegenCounter;
    protected float MaxMana;
    protected float ManaRegenRate;
    protected float CurrentMana;
    protected float CurrentManaRegenRate;
    public bool ShowGlow;
    protected bool IsBonusActive;

    #endregion

    #region Init/Refresh

    public override void Init(bool forceInit = false)
    {
        base.Init(forceInit);

        IsActivated = false;

        if (PlayerController != null)
        {
            // Max values are read only in Init, and only CurrentMana is polled afterwards, so a
            // change in max mana appears after the next Init.
            MaxMana = PlayerController.Data.MaxData.Mana;
            ManaRegenRate = PlayerController.Data.MaxData.ManaRegenRate;
            CurrentMana = PlayerController.Data.CurrentData.Mana;
            CurrentManaRegenRate = PlayerController.Data.CurrentData.ManaRegenRate;
        }

        Activate();

        Refresh();
    }

    #endregion

    #region Bind/Unbind Events

    protected override void BindEvents()
    {
        base.BindEvents();

        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
    }

    protected override void UnBindEvents()
    {
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;

        base.UnBindEvents();
    }

    #endregion

    #region MonoBehavior

    /// <summary>
    /// Loads the controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        if (ManaBar == null)
        {
            ManaBar = GetComponent<Image>();
        }

        if (Counter == null)
        {
            Counter = GetComponentInChildren<Text>();
        }
    }

    /// <summary>
    /// Inits the controllers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        Refresh();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected virtual void Update()
    {
        if (IsActivated && IsInitialized && PlayerController != null)
        {
            CurrentMana = PlayerController.Data.CurrentData.Mana;

            // Negative mana is shown as zero.
            if (CurrentMana < 0)
            {
                CurrentMana = 0;
            }

            Refresh();
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        // Glow is decided from ManaBar's fill before that fill is updated below, so it reflects
        // the previous Refresh.
        UpdateGlowState();

        // When MaxMana is zero, both bars are skipped and no division by zero happens.
        if (ManaBar != null && MaxMana > 0)
        {
            ManaBar.fillAmount = (CurrentMana / MaxMana);
        }

        if (ForegroundBar != null && MaxMana > 0)
        {
            // The mana is floored first, so this bar moves only in whole units. With 3.7 of 10
            // mana, ManaBar fills to 0.37, this bar to 0.3, and Counter shows "3".
            ForegroundBar.fillAmount = Mathf.FloorToInt(CurrentMana) / MaxMana;
        }

        if (Counter != null)
        {
            Counter.text = Mathf.FloorToInt(CurrentMana).ToString();
        }

        if (RegenCounter != null && PlayerController != null)
        {
            // "N1" formats one decimal place, so a rate of 1.5 shows "+1.5 /s".
            RegenCounter.text = "+" + PlayerController.Data.CurrentData.ManaRegenRate.ToString("N1") + " /s";
        }

        if (GlowImage != null)
        {
            // The two glows never show together: with a bonus only GlowImage shows, and with a
            // full bar and no bonus only CompletedBarGlowImage.
            GlowImage.gameObject.SetActive(ShowGlow && IsBonusActive);
        }

        if (CompletedBarGlowImage != null)
        {
            CompletedBarGlowImage.gameObject.SetActive(ShowGlow && !IsBonusActive);
        }
    }

    /// <summary>
    /// Activate this instance.
    /// </summary>
    public virtual void Activate()
    {
        IsActivated = true;
    }

    /// <summary>
    /// Deactivate this instance.
    /// </summary>
    public virtual void Deactivate()
    {
        IsActivated = false;
    }

    protected void UpdateGlowState()
    {
        bool completeBar = ManaBar != null && ManaBar.fillAmount >= 1f;
        // ShowGlow is overwritten on every Refresh, so any value set in the inspector does not
        // last.
        ShowGlow = completeBar || IsBonusActive;
    }

    protected bool IsManaBonusCard(CFPTGameCard gameCard)
    {
        // Counts only "addMana" cards owned by this same player controller, so bonus cards of
        // other players do not affect this bar.
        return (gameCard != null && PlayerController != null && gameCard.PlayerController != null &&
            gameCard.PlayerController.Equals(PlayerController) && !string.IsNullOrEmpty(gameCard.CardId) && gameCard.CardId.Equals("addMana"));
    }

    protected void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
        if (IsManaBonusCard(gameCard))
        {
            IsBonusActive = true;
        }
    }

    protected void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        if (IsManaBonusCard(gameCard))
        {
            // Any destroyed bonus card of this player clears the flag, whatever the value of
            // destroyedByInterruption.
            IsBonusActive = false;
        }
    }

    #endregion
}
