/*
 * Shows a card's health as a number, a front bar and a lagging back bar. Update refreshes every
 * frame once initialized, rereading max and current health from the card before drawing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardHealthController : UIController
{
    public CFPTGameCard GameCard;

    public Image HealthBarImage;
    public Image HealthBarBackImage;
    public Text HealthText;

    /// <summary>
    /// Fraction of the gap between the back and front bars that the back bar closes per second of
    /// frame time.
    /// </summary>
    public float BarBackSpeed = .6f;

    protected float maxHealth;
    protected float currentHealth;

    public bool IsActivated { get; protected set; }

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();
    }

    public override void Refresh()
    {
        base.Refresh();

        UpdateHealthData();
        UpdateText();
        UpdateBar();
        UpdateBarBack();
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
        Init();
    }

    protected void UpdateHealthData()
    {
        if (GameCard != null)
        {
            if (GameCard.LevelData != null)
            {
                maxHealth = GameCard.LevelData.Health;
            }
            currentHealth = GameCard.CurrentHealth;
        }
    }

    protected void UpdateText()
    {
        if (HealthText != null)
        {
            // Rounds up, so 12.3 health shows as 13.
            HealthText.text = Mathf.CeilToInt(currentHealth).ToString();
        }
    }

    protected void UpdateBar()
    {
        // With maxHealth 0 the front bar keeps its previous fill.
        if (HealthBarImage != null && maxHealth > 0)
        {
            HealthBarImage.fillAmount = currentHealth / maxHealth;
        }
    }

    protected void UpdateBarBack()
    {
        if (HealthBarBackImage != null)
        {
            float fill = HealthBarImage != null ? HealthBarImage.fillAmount : 0;
            float currentFill = HealthBarBackImage.fillAmount;
            // When the front bar drops, the back bar closes the gap by a frame-scaled fraction.
            // For example, front 0.5, back 1.0, deltaTime 0.02 and speed 0.6 move the back bar to
            // 0.994. When the front bar rises, the back bar snaps to it at once.
            if (currentFill > fill)
            {
                currentFill += (fill - currentFill) * Time.deltaTime * BarBackSpeed;
            }
            else
            {
                currentFill = fill;
            }
            HealthBarBackImage.fillAmount = currentFill;
        }
    }
}
