/// <summary>
/// Where an effect phase spawns: on its own actor, on the card's target, or where the previous
/// phase was.
/// </summary>
public enum CFPTEffectTargetId
{
    Self,
    CardTarget,
    PreviousPhasePosition
}
