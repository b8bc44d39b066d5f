/*
 * Shows a deployed card's remaining lifetime as a fill image. Update refreshes every frame once
 * initialized. Each refresh rereads CurrentLifeTime from the card and activates only for a
 * Deployed card with positive lifetime values. Otherwise it deactivates, which also hides the
 * image unless HideWhenNotActivated is false.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base class for Lifetime controller
/// </summary>
public class CFPTUICardLifetimeController : UIController
{
    public CFPTGameCard GameCard;

    public Image LifetimeImage;

    /// <summary>
    /// Set only through SetColor. Until then it is default(Color), with every component 0, which
    /// makes the image transparent when ApplyColor is true.
    /// </summary>
    protected Color color;
    protected float currentLifetime;
    protected float lifeTime;
    public float StartingFillAmount = 1;

    public bool ApplyColor = true;
    public bool HideWhenNotActivated = true;
    public bool IsActivated { get; protected set; }

    protected override void LoadControllers()
    {
        base.LoadControllers();

        if (GameCard != null)
        {
            // The total lifetime is read from the card's level data each time this load step runs.
            lifeTime = GameCard.LevelData.LifeTime;
        }

        currentLifetime = 0;
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if (LifetimeImage != null)
        {
            LifetimeImage.fillAmount = StartingFillAmount;
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        UpdateCurrentLifetime();

        UpdateActivatedState();

        if (LifetimeImage != null)
        {
            LifetimeImage.gameObject.SetActive(!HideWhenNotActivated || IsActivated);

            if (ApplyColor)
            {
                LifetimeImage.color = color;
            }

            if (IsActivated)
            {
                if (lifeTime > 0 && currentLifetime > 0)
                {
                    // For example, lifeTime 10 and CurrentLifeTime 4 give a fill of 0.4.
                    LifetimeImage.fillAmount = currentLifetime / lifeTime;
                }
                else
                {
                    LifetimeImage.fillAmount = StartingFillAmount;
                    Activate(false);
                }
            }
        }
    }

    protected void Update()
    {
        if (IsInitialized)
        {
            Refresh();
        }
    }

    public void Activate(bool activate)
    {
        IsActivated = activate;
    }

    public void SetNewGameCard(CFPTGameCard gameCard)
    {
        GameCard = gameCard;
        Init(true);
    }

    public void SetColor(Color color)
    {
        this.color = color;
    }

    protected void UpdateCurrentLifetime()
    {
        if (GameCard != null)
        {
            currentLifetime = GameCard.CurrentLifeTime;
        }
    }

    protected void UpdateActivatedState()
    {
        // Both values must be positive and the card Deployed. Any other state, including a
        // lifetime that has run out, deactivates the bar.
        if (currentLifetime > 0 && lifeTime > 0
            && GameCard != null && GameCard.State == CFPTGameCardState.Deployed)
        {
            Activate(true);
        }
        else
        {
            Activate(false);
        }
    }
}
