/*
 * Base panel that fills a fixed set of optional stat texts for one card id. Each text comes from a
 * static getter on CFPTUIUpdateCardStatController, given the card id and whether the player can
 * upgrade the card. That flag is read from the player manager at load time and reread whenever any
 * card upgrade event fires, after which every assigned text is rewritten. Unassigned texts are
 * skipped, so a panel can wire only the stats it needs.
 */
using UnityEngine.UI;

/// <summary>
/// Base class for all variable stats controllers
/// </summary>
public class CFPTUICardInfoStatsController : UIController
{
    public string CardId;
    /// <summary>
    /// Set in LoadControllers and in the upgrade handler; Refresh passes it unchanged to every
    /// getter.
    /// </summary>
    protected bool CanUpgradeCard;

    public Text HealthText;
    public Text LifetimeText;
    public Text DeployTimeText;
    public Text DamageText;
    public Text AttackExtraPointsText;
    public Text AttackSpeedText;
    public Text DOTText;
    public Text AddManaGameText;
    public Text AddManaOverTimeText;
    public Text StealManaText;
    public Text HealText;
    public Text HealOverTimeText;
    public Text DebuffLifetimeText;
    public Text CancelNextSpellText;
    public Text DamageAbsortionText;
    public Text StunText;
    public Text FreezeText;
    public Text CostText;
    public Text CostReductionText;

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerManagerImpl.OnCardUpgraded += CFPTPlayerManagerImpl_OnCardUpgrade;
    }

    protected override void UnBindEvents()
    {
        CFPTPlayerManagerImpl.OnCardUpgraded -= CFPTPlayerManagerImpl_OnCardUpgrade;
        base.UnBindEvents();
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();
        // CardId must already be set when this runs, since the flag is computed for it here; the
        // info popup sets CardId before calling Init.
        CanUpgradeCard = Singleton<CFPTPlayerManagerImpl>.Instance.CanUpgradeCard(CardId);
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        // Refreshing at init writes every assigned text once, without waiting for an event.
        Refresh();
    }

    /// <summary>
    /// Updates all stats texts
    /// </summary>
    public override void Refresh()
    {
        // The getters receive the flag as last read, so the texts reflect it only as of the last
        // load or upgrade event.
        base.Refresh();

        if (HealthText != null) HealthText.text = CFPTUIUpdateCardStatController.GetHealthText(CardId, CanUpgradeCard);
        if (LifetimeText != null) LifetimeText.text = CFPTUIUpdateCardStatController.GetLifetimeText(CardId, CanUpgradeCard);
        if (DeployTimeText != null) DeployTimeText.text = CFPTUIUpdateCardStatController.GetDeploytimeText(CardId, CanUpgradeCard);
        if (DamageText != null) DamageText.text = CFPTUIUpdateCardStatController.GetDamageText(CardId, CanUpgradeCard);
        if (AttackExtraPointsText != null) AttackExtraPointsText.text = CFPTUIUpdateCardStatController.GetAttackExtraPointsText(CardId, CanUpgradeCard);
        if (AttackSpeedText != null) AttackSpeedText.text = CFPTUIUpdateCardStatController.GetAttackSpeedText(CardId, CanUpgradeCard);
        if (DOTText != null) DOTText.text = CFPTUIUpdateCardStatController.GetDamagePerSecondText(CardId, CanUpgradeCard);
        if (AddManaGameText != null) AddManaGameText.text = CFPTUIUpdateCardStatController.GetManaRegenText(CardId, CanUpgradeCard);
        if (AddManaOverTimeText != null) AddManaOverTimeText.text = CFPTUIUpdateCardStatController.GetManaRegenText(CardId, CanUpgradeCard);
        if (StealManaText != null) StealManaText.text = CFPTUIUpdateCardStatController.GetManaStealText(CardId, CanUpgradeCard);
        if (HealText != null) HealText.text = CFPTUIUpdateCardStatController.GetHealText(CardId, CanUpgradeCard);
        if (HealOverTimeText != null) HealOverTimeText.text = CFPTUIUpdateCardStatController.GetHealOverTimeText(CardId, CanUpgradeCard);
        if (DebuffLifetimeText != null) DebuffLifetimeText.text = CFPTUIUpdateCardStatController.GetDebuffLifetimeMultiplierText(CardId, CanUpgradeCard);
        if (CancelNextSpellText != null) CancelNextSpellText.text = CFPTUIUpdateCardStatController.GetCancelNextSpellText(CardId, CanUpgradeCard);
        if (DamageAbsortionText != null) DamageAbsortionText.text = CFPTUIUpdateCardStatController.GetDamageAbsortionText(CardId, CanUpgradeCard);
        if (StunText != null) StunText.text = CFPTUIUpdateCardStatController.GetStunText(CardId, CanUpgradeCard);
        if (FreezeText != null) FreezeText.text = CFPTUIUpdateCardStatController.GetFreezeText(CardId, CanUpgradeCard);
        if (CostText != null) CostText.text = CFPTUIUpdateCardStatController.GetCostText(CardId, CanUpgradeCard);
        if (CostReductionText != null) CostReductionText.text = CFPTUIUpdateCardStatController.GetCostMultiplierText(CardId, CanUpgradeCard);
    }

    /// <summary>
    /// Whichever card was upgraded, the upgrade check is made for this panel's own CardId.
    /// </summary>
    protected void CFPTPlayerManagerImpl_OnCardUpgrade(string cardId)
    {
        CanUpgradeCard = Singleton<CFPTPlayerManagerImpl>.Instance.CanUpgradeCard(this.CardId);
        // Refresh follows the flag update so that every text uses the new value.
        Refresh();
    }
}
