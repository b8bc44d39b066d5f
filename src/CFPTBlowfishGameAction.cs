/*
 * Uses the card's current health as the base damage amount in place of the level data amount.
 */
using UnityEngine;

public class CFPTBlowfishGameAction : CFPTDamageGameAction
{
    public override float GetAmount()
    {
        return GameCard.CurrentHealth;
    }
}
