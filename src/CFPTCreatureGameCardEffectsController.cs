/// <summary>
/// Narrows the base effects controller to one creature: SetupEffect also hands this Creature to
/// creature-specific effects after base setup, and IsValidCard accepts only the card equal to the
/// creature's GameCard, so a null Creature rejects every card.
/// </summary>
public class CFPTCreatureGameCardEffectsController
    : CFPTGameCardEffectsController {
  public CFPTGameCreature Creature;

    public CFPTCreatureGameCardEffectsController(){}

    protected override void SetupEffect(CFPTGameCardEffect effect, CFPTGameCard gameCard){
    base.SetupEffect(effect, gameCard);
    if (effect != null && effect is CFPTCreatureGameCardEffect){
      ((CFPTCreatureGameCardEffect)effect).Creature = this.Creature;
    }
  }

  protected override bool IsValidCard(CFPTGameCard card){
    return card != null && this.Creature != null
          && card.Equals(this.Creature.GameCard);
  }
}
