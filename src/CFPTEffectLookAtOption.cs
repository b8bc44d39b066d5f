/// <summary>
/// What an effect phase turns to face once placed (CFPTGameCardEffect.SetupPhase). Every opponent
/// option resolves through the card's own target.
/// </summary>
public enum CFPTEffectLookAtOption
{
    Camera,
    OpponentWizard,
    OpponentCreature,
    OpponentCreature01,
    OpponentCreature02,
    OpponentCreature03,
    OpponentCreature04,
    SelfBody
}
