/*
 * Shows a player's health as a filled bar, a trailing background bar and a rounded-up number. Init
 * copies the maximum and current values from PlayerController.Data, passes the player to the buff
 * and debuff state views, then activates and refreshes. While the controller is activated, Update
 * re-reads current health every frame and refreshes the bar and counter. The background bar drains
 * toward the front bar at a fixed rate, which leaves a lagging trail after damage. Deactivate
 * stops the per-frame health reading, but the trail keeps animating.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health bar effect controller
/// </summary>
public class CFPTUIHealthController : CFPTUIPlayerBaseController
{
    /// <summary>
    /// Health bar controller fill level
    /// </summary>
    protected float MaxHealth;

    /// <summary>
    /// Health regen controller fill level
    /// </summary>
    protected float HealthRegenRate;

    /// <summary>
    /// Current health controller fill level
    /// </summary>
    protected float CurrentHealth;

    /// <summary>
    /// Current health regen controller fill level
    /// </summary>
    protected float CurrentHealthRegenRate;

    /// <summary>
    /// Fill level to show as health bar
    /// </summary>
    public Image HealthBar;

    /// <summary>
    /// Fill level to show as health bar background
    /// </summary>
    public Image HealthBarBack;

    /// <summary>
    /// Health counter text
    /// </summary>
    public Text Counter;

    /// <summary>
    /// Buff states
    /// </summary>
    public CFPTUICharacterStatesController BuffStatesController;

    /// <summary>
    /// Debuff states
    /// </summary>
    public CFPTUICharacterStatesController DebuffStatesController;

    public bool IsActivated { get; protected set; }

    public Canvas HealthCanvas;

    public bool IsPaused
    {
        get
        {
            // True only when a current game mode exists and has not started yet; with no game mode
            // at all this is false, so the bar trail still animates.
            return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted;
        }
    }

    public override void Init(bool forceInit = false)
    {
        base.Init(forceInit);
        IsActivated = false;
        if (PlayerController != null)
        {
            MaxHealth = PlayerController.Data.MaxData.Health;
            HealthRegenRate = PlayerController.Data.MaxData.HealthRegenRate;
            CurrentHealth = PlayerController.Data.CurrentData.Health;
            CurrentHealthRegenRate = PlayerController.Data.CurrentData.HealthRegenRate;

            if (BuffStatesController != null)
            {
                BuffStatesController.PlayerController = PlayerController;
            }

            if (DebuffStatesController != null)
            {
                DebuffStatesController.PlayerController = PlayerController;
            }
        }
        // Activate sets IsActivated back to true, so after Init the per-frame health polling in
        // Update always runs; the false set above lasts only while values are loaded.
        Activate();
        Refresh();
    }

    /// <summary>
    /// Load controllers
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();
        // Falls back to an Image on this object and the first Text among its children when none is
        // assigned in the inspector.
        if (HealthBar == null)
        {
            HealthBar = GetComponent<Image>();
        }

        if (Counter == null)
        {
            Counter = GetComponentInChildren<Text>();
        }
    }

    /// <summary>
    /// Initialize controllers
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();
        if (BuffStatesController != null)
        {
            BuffStatesController.Init();
        }

        if (DebuffStatesController != null)
        {
            DebuffStatesController.Init();
        }

        Refresh();
    }

    /// <summary>
    /// Update method
    /// </summary>
    protected virtual void Update()
    {
        if (IsInitialized)
        {
            if (IsActivated && PlayerController != null)
            {
                CurrentHealth = PlayerController.Data.CurrentData.Health;
                // Negative health is clamped to 0 so the bar and counter never drop below empty.
                if (CurrentHealth < 0)
                {
                    CurrentHealth = 0;
                }
                Refresh();
            }

            if (HealthBar != null && HealthBarBack != null && !IsPaused)
            {
                // The back bar loses 0.05 fill per second, e.g. a drop from 1.0 to 0.6 trails for
                // 0.4 / 0.05 = 8 seconds. When the front bar is equal or higher, as after healing,
                // the back snaps to it at once.
                if(HealthBar.fillAmount < HealthBarBack.fillAmount)
                {
                    HealthBarBack.fillAmount -= Time.deltaTime * 0.05f;
                }
                else
                {
                    HealthBarBack.fillAmount = HealthBar.fillAmount;
                }
            }
        }
    }

    /// <summary>
    /// Refresh data
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        // The MaxHealth > 0 check avoids a division by zero; for example, 35 of 140 gives a
        // fillAmount of 0.25.
        if (HealthBar != null && MaxHealth > 0)
        {
            HealthBar.fillAmount = CurrentHealth / MaxHealth;
        }

        if (Counter != null)
        {
            Counter.text = GetHealthText();
        }
    }

    public virtual void Activate()
    {
        IsActivated = true;

        if (HealthCanvas != null)
        { 
            // Turns the canvas so its forward and up match the main camera's, so the bar faces the
            // same way as the camera view; this happens once per Activate call, not every frame.
            HealthCanvas.transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);        
        }
    }

    public virtual void Deactivate()
    {
        IsActivated = false;
    }

    protected string GetHealthText()
    {
        // Rounds up, so 12.1 shows "13" and any health above 0 never reads as 0.
        string current = Mathf.CeilToInt(CurrentHealth).ToString();
        return string.Format("{0}", current);
    }
}
