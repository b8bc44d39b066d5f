/// <summary>
/// Phases of a card effect. Without forcing, CFPTGameCardEffect.ChangePhase only moves forward in
/// this order: a card is played (Start), predeployed (Predeploy, then AnimationFinished after its
/// animation time), deployed (Impact right before Deploy), lives as a creature (Update, Attack) and
/// ends (Destroy, Cancel, Interrupt).
/// </summary>
public enum CFPTGameCardEffectPhaseId
{
    Start,
    Predeploy,
    AnimationFinished,
    Impact,
    Deploy,
    Update,
    Attack,
    Destroy,
    Cancel,
    Interrupt
}
