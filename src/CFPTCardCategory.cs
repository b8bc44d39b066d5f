/// <summary>
/// Whether a card is a spell cast by the wizard or a creature that is deployed on the field.
/// </summary>
public enum CFPTCardCategory
{
    Spell,
    Creature
}
