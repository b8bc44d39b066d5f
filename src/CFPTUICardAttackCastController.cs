using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills a bar from the card's attack timers each frame; InverseBar sets which way it fills.
/// </summary>
public class CFPTUICardAttackCastController : UIController
{
    /// <summary>
    /// Attack cast bar image.
    /// </summary>
    public Image AttackCastBarImage;

    /// <summary>
    /// Game card to show.
    /// </summary>
    public CFPTGameCard GameCard;
    public bool IsActivated { get; protected set; }

    /// <summary>
    /// Inverse cast bar.
    /// </summary>
    public bool InverseBar;

    /// <summary>
    /// Time from last attack.
    /// </summary>
    protected float timeFromLastAttack;

    /// <summary>
    /// Time between attacks.
    /// </summary>
    protected float timeBetweenAttacks = 1f;

    //protected methods
    /// <summary>
    /// Loads UI controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        if (GameCard != null && GameCard.LevelData != null && GameCard.LevelData.AttackSpeed > 0)
        {
            // e.g. an attack speed of 2 gives 0.5 s between attacks.
            timeBetweenAttacks = 1f / GameCard.LevelData.AttackSpeed;
        }
        else
        {
            //To avoid zero divisions.
            timeBetweenAttacks = 0f;
        }

        timeFromLastAttack = 0f;
    }

    /// <summary>
    /// Inits UI text controllers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();
    }

    public override void Refresh()
    {
        base.Refresh();
        // UpdateTimes replaces the interval computed in LoadControllers with the card's own value
        // whenever a card is set.
        UpdateTimes();

        // A zero interval counts as no cooldown: the bar is drawn full, or empty when inverted.
        if (AttackCastBarImage != null && timeBetweenAttacks > 0)
        {
            // e.g. 0.25 s since the attack with a 0.5 s interval gives 0.5 fill either way; fill
            // is not clamped if the elapsed time overruns the interval.
            AttackCastBarImage.fillAmount = InverseBar ? (timeFromLastAttack / timeBetweenAttacks) : (1f - (timeFromLastAttack / timeBetweenAttacks));
        }
        else if (AttackCastBarImage != null)
        {
            AttackCastBarImage.fillAmount = InverseBar? 0f: 1f ;
        }
    }

    protected void Update()
    {
        if (IsInitialized)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Sets the activation state.
    /// </summary>
    /// <param name="activate">Is active if true.</param>
    public void Activate(bool activate)
    {
        IsActivated = activate;
    }

    /// <summary>
    /// Sets new game card.
    /// </summary>
    /// <param name="gameCard">New game card.</param>
    public void SetNewGameCard(CFPTGameCard gameCard)
    {
        GameCard = gameCard;
        // A forced Init reloads the attack interval for the new card.
        Init(true);
    }
    /// <summary>
    /// Updates cast times.
    /// </summary>
    protected virtual void UpdateTimes()
    {
        if (GameCard != null)
        {
            timeBetweenAttacks = GameCard.TimeBetweenAttacks;
            timeFromLastAttack = GameCard.TimeFromLastAttack;
        }
    }
}
