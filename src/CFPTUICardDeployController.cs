/*
 * Shows a card's deploy countdown as a fill bar and timer text. SetNewGameCard reads the deploy
 * and predeploy times from the card and computes MaxTime. Each Refresh then recomputes the elapsed
 * part from the card's CurrentDeployTime. Update refreshes only while Activate(true) is in effect,
 * which CFPTUICardController sets while the card is played.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the deploy timer of the cards
/// </summary>
public class CFPTUICardDeployController : UIController
{
    public CFPTGameCard GameCard { get; protected set; }

    public Image FillImage;
    public Text Timer;

    public bool ShowDeployTime;
    public bool ShowInverseLogicBar = true;
    public bool ShowCardName = true;

    public bool CheckPredeployTime = true;

    /// <summary>
    /// CurrentDeployTime is the elapsed time with the predeploy part removed and clamped at zero;
    /// MaxTime is the length of the visible countdown.
    /// </summary>
    protected float CurrentDeployTime;
    protected float DeployTime;
    protected float PredeployTime;
    protected float MaxTime;

    public bool IsActivated { get; protected set; }

    protected override void LoadControllers()
    {
        base.LoadControllers();

        if (FillImage == null)
        {
            // Falls back to an Image on the same object when no fill image is assigned.
            FillImage = GetComponent<Image>();
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        CurrentDeployTime = 0;
    }

    public override void Refresh()
    {
        base.Refresh();

        UpdateCurrentDeployTime();


        if (Timer != null)
        {
            Timer.text = GetTimerText();
        }

        if (FillImage != null && MaxTime > 0)
        {
            // Worked example: DeployTime 3 and PredeployTime 0.5 give MaxTime 2.5. A card
            // CurrentDeployTime of 1.5 becomes 1.0, so the inverse bar fills (2.5 - 1.0) / 2.5 =
            // 0.6 and the normal bar fills 0.4.
            FillImage.fillAmount = ShowInverseLogicBar ? ((MaxTime - CurrentDeployTime) / MaxTime) : (CurrentDeployTime / MaxTime);
        }
    }

    protected virtual void Update()
    {
        if (IsActivated)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Generates the text for the timer, the format depends of the variables ShowDeployTime / ShowCardName
    /// </summary>
    protected string GetTimerText()
    {
        string text = string.Empty;
        // Remaining time with one decimal, so 1.5 seconds remaining shows as "1.5"; with both
        // flags off the returned text is empty.
        string timeText = (MaxTime - CurrentDeployTime).ToString("N1");
        string cardName = GameCard != null && GameCard.CardData != null ? GameCard.CardData.Name : string.Empty;

        if (ShowCardName && ShowDeployTime)
        {
            text = string.Format("{0} - {1}s", cardName, timeText);
        }
        else if (ShowCardName)
        {
            text = cardName;
        }
        else if (ShowDeployTime)
        {
            text = string.Format("{0}s", timeText);
        }
        return text;
    }

    /// <summary>
    /// Refresh the info depending of the gameCard
    /// </summary>
    public void SetNewGameCard(CFPTGameCard gameCard)
    {
        GameCard = gameCard;

        if (GameCard != null && GameCard.LevelData != null)
        {
            DeployTime = GameCard.LevelData.DeployTime;

            if (GameCard.CardData != null)
            {
                PredeployTime = GameCard.CardData.PredeployTime;
            }
            else
            {
                // Without card data the predeploy falls back to 0.1; without level data the deploy
                // time falls back to 1.
                PredeployTime = .1f;
            }
        }
        else
        {
            DeployTime = 1;
            PredeployTime = .1f;
        }

        MaxTime = CheckPredeployTime && PredeployTime > 0 ? DeployTime - PredeployTime : DeployTime;

        Refresh();
    }


    /// <summary>
    /// Activates the timer
    /// </summary>
    public void Activate(bool activate)
    {
        IsActivated = activate;
    }

    /// <summary>
    /// Gets the current deploy time to show the timer
    /// </summary>
    protected virtual void UpdateCurrentDeployTime()
    {
        if (GameCard != null)
        {
            MaxTime = CheckPredeployTime && PredeployTime > 0 ? DeployTime - PredeployTime : DeployTime;
            // Unlike MaxTime, this subtracts PredeployTime whenever CheckPredeployTime is set. The
            // clamp below keeps the value from going negative during predeploy.
            CurrentDeployTime = CheckPredeployTime ? GameCard.CurrentDeployTime - PredeployTime : GameCard.CurrentDeployTime;
            if (CurrentDeployTime < 0)
            {
                CurrentDeployTime = 0;
            }
        }
    }
}
