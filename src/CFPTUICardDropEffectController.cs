/*
 * Fades a card image out over the level's MaxSyncTime and then destroys its own game object.
 * Update lowers the remaining time and the alpha each frame. The fade pauses while a current game
 * mode exists that has not started.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardDropEffectController : UIController
{
    public CFPTGameCard GameCard;
    public Image CardImage;

    public bool IsActive { get; protected set; }
    public bool IsPaused { get { return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted; } }

    protected float effectTime;
    protected float currentEffectTime;
    protected float currentAlpha;

    protected override void LoadControllers()
    {
        base.LoadControllers();

        // GameCard must be assigned before this runs; otherwise effectTime stays 0 and the object
        // is destroyed on the first unpaused frame.
        if (GameCard != null && GameCard.LevelData != null)
        {
            effectTime = GameCard.LevelData.MaxSyncTime;
        }

        currentAlpha = 1;
        currentEffectTime = effectTime;
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        if (CardImage != null)
        {
            CardImage.overrideSprite = Singleton<CFPTCardManagerImpl>.Instance.GetCardSprite(GameCard.CardId, GameCard.LevelData.Level);
        }
        IsActive = true;
    }

    protected void Update()
    {
        if (IsInitialized && IsActive && !IsPaused)
        {
            if (currentEffectTime > 0)
            {
                currentEffectTime -= Time.deltaTime;
                // Alpha is remaining time over total time, so with effectTime 2 and 0.5 seconds
                // elapsed the alpha is 0.75.
                currentAlpha = currentEffectTime / effectTime;
                ApplyAlpha(currentAlpha);
            }
            else
            {
                IsActive = false;
                currentEffectTime = 0;
                Destroy(gameObject);
            }
        }
    }

    protected void ApplyAlpha(float alpha)
    {
        if (CardImage != null)
        {
            CardImage.color = new Color(CardImage.color.r, CardImage.color.g, CardImage.color.b, alpha);
        }
    }
}
