/// <summary>
/// When a card action runs, in the order of a card's life: on deploy, over its lifetime, on each
/// attack, on destroy.
/// </summary>
public enum CFPTActionTrigger
{
    OnDeploy,
    OverTime,
    OnAttack,
    OnDestroy
}
