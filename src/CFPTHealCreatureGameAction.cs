/*
 * Heals creatures for the owning player by the level amount, once at start unless it is a lifetime
 * action, and again on every update. With ApplyToAllCreatures it heals each creature card the
 * creature manager lists for the owner; otherwise it heals only this action's own card. No restore
 * is overridden, so the healing stays after the action finishes.
 */
using UnityEngine;

public class CFPTHealCreatureGameAction : CFPTGameAction
{
    public bool ApplyToAllCreatures;

    public override void Activate()
    {
        base.Activate();
    }

    public override void StartAction()
    {
        base.StartAction();

        if (!IsLifetimeAction)
        {
            HealCreaturesFromCurrentPlayer();
        }
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        HealCreaturesFromCurrentPlayer();
    }

    public override void FinishAction()
    {
        base.FinishAction();
    }

    protected virtual void HealCreaturesFromCurrentPlayer()
    {
        if (GameCard != null && GameCard.PlayerController != null)
        {
            // Read once per call, so every creature healed in one pass gets the same amount.
            float healAmount = GetAmount();

            if (ApplyToAllCreatures)
            {
                System.Collections.Generic.List<CFPTGameCard> cards = Singleton<CFPTCreatureManagerImpl>.Instance.GetPlayerCreaturesCards(GameCard.PlayerController.Id);

                if (cards != null && cards.Count > 0)
                {
                    foreach (CFPTGameCard card in cards)
                    {
                        if (card != null)
                        {
                            card.Heal(healAmount);
                        }
                    }
                }
            }
            else if (GameCard != null)
            {
                GameCard.Heal(healAmount);
            }
        }
        else
        {
            Debug.LogWarning("[CFPTDamageGameAction] There is no player to heal his creatures");
        }
    }
}
