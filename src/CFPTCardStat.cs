/// <summary>
/// A card statistic that CFPTUIUpdateCardStatController can turn into display text.
/// </summary>
public enum CFPTCardStat
{
    Health,
    LifeTime,
    DeployTime,
    Damage,
    AttackExtraPoints,
    AttackSpeed,
    DamagePerSecond,
    ManaRegenRate,
    ManaSteal,
    Heal,
    HealOverTime,
    DebuffLifetimeMultiplier,
    DamageAbsortion,
    Cost,
    CostMultiplier,
    Stun,
    Freeze,
    CancelNextSpell
}
