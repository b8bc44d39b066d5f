/*
 * Displays one active card effect on a character: the card thumbnail, a buff or debuff background,
 * and a lifetime bar tinted with the card's thumbnail bar colour. SetNewCharacterState assigns a
 * card, gives it to the lifetime controller, reinitialises that controller and refreshes. Activate
 * marks the slot as in use, and a list of these slots reads IsActivated to find a free one.
 * Passing null clears the card, and Refresh then leaves the visuals as they were.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// C F P T U I character state controller.
/// </summary>
public class CFPTUICharacterStateController : UIController
{
    #region Public Properties
    /// <summary>
    /// Gets a value indicating whether this instance is activated.
    /// </summary>
    /// <value><c>true</c> if this instance is activated; otherwise, <c>false</c>.</value>
    public bool IsActivated { get; protected set; }

    /// <summary>
    /// The game card.
    /// </summary>
    public CFPTGameCard GameCard;

    /// <summary>
    /// The state image.
    /// </summary>
    public Image StateImage;

    /// <summary>
    /// The background image.
    /// </summary>
    public Image BuffStateBackImage;

    public Image DebuffStateBackImage;

    public CFPTUICardLifetimeController LifetimeController;
    #endregion

    #region UIController
    public override void Init(bool forceInit = false)
    {
        base.Init(forceInit);
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        if (LifetimeController != null)
        {
            // The card is assigned before Init(true), so the lifetime controller initialises with
            // the current card.
            LifetimeController.GameCard = GameCard;
            LifetimeController.Init(true);
        }
    }

    public override void Refresh()
    {
        base.Refresh();


        if (GameCard != null)
        {
            // The resource path is only checked for being non-empty; the sprite itself is fetched
            // by card id.
            if (this.StateImage != null && !string.IsNullOrEmpty(GameCard.CardData.CardThumbnaillResourcesPath))
            {
                this.StateImage.overrideSprite = Singleton<CFPTCardManagerImpl>.Instance.GetCardThumbnaillSprite(GameCard.CardId);
            }

            this.ShowStateBackground(GameCard);
            if (LifetimeController != null)
            {
                LifetimeController.SetColor(GetThumbnailColor(this.GameCard.CardId));
            }
        }
    }
    #endregion

    #region Protected
    protected void ShowStateBackground(CFPTGameCard gameCard)
    {
        if (gameCard != null && gameCard.CardData != null && this.BuffStateBackImage != null && this.DebuffStateBackImage != null)
        {
            // Any type other than Buff shows the debuff background. Nothing changes if the card
            // data or either background image is missing.
            if (gameCard.CardData.Type == CFPTCardType.Buff)
            {
                this.BuffStateBackImage.gameObject.SetActive(true);
                this.DebuffStateBackImage.gameObject.SetActive(false);
            }
            else
            {
                this.BuffStateBackImage.gameObject.SetActive(false);
                this.DebuffStateBackImage.gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region Public
    public virtual void SetNewCharacterState(CFPTGameCard gameCard)
    {
        this.GameCard = gameCard;

        if (LifetimeController != null)
        {
            LifetimeController.SetNewGameCard(gameCard);
            LifetimeController.Init(true);
        }

        this.Refresh();
    }

    protected Color GetThumbnailColor(string cardId)
    {
        // White is the result when no card or card data is held.
        Color returnValue = Color.white;
        if (GameCard != null && GameCard.CardData != null)
        {
            returnValue = this.GameCard.CardData.ThumbnailBarColor;
        }

        return returnValue;
    }

    public virtual void Activate(bool activate)
    {
        // The states list picks free slots by this flag, so it must be cleared when the slot is
        // released.
        this.IsActivated = activate;
        this.Refresh();
    }
    #endregion
}
