/*
 * Fills a card's short stat panel from the card definition, the player's level of that card and,
 * for speed and range, the creature linked to the card. LoadCardData caches cardData and
 * cardLevelData from CardId, and Refresh reads only those cached values. Refresh writes nothing
 * unless both are set and the card has short-details data. For each assigned counter, Refresh sets
 * a value string, shows or hides its game object and refreshes it. Counters based on actions are
 * shown only when the card's Show flag is on and a matching action exists; status counters show a
 * blank value and depend on their flag alone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardShortDetailsController : UIController {

    /// <summary>
    /// Lookup key for LoadCardData. If it is null or empty, the cached data is left untouched, so
    /// on a first load Refresh finds nothing to show.
    /// </summary>
    public string CardId;

    /// <summary>
    /// Every counter field is optional: Refresh skips any that is null, so a prefab can assign only
    /// the stats it displays.
    /// </summary>
    public CFPTUIStaticCounterController Health;
    public CFPTUIStaticCounterController Lifetime;
    public CFPTUIStaticCounterController DeployTime;

    public CFPTUIStaticCounterController AttackDamage;
    public CFPTUIStaticCounterController AttackExtraPoints;
    public CFPTUIStaticCounterController AttackSpeed;
    public CFPTUIStaticCounterController DamagePerSecond;

    public CFPTUIStaticCounterController Speed;
    public CFPTUIStaticCounterController Range;

    public CFPTUIStaticCounterController AddMana;
    public CFPTUIStaticCounterController ManaSteal;
    public CFPTUIStaticCounterController Heal;

    public CFPTUIStaticCounterController DebuffLifetime;
    public CFPTUIStaticCounterController CancelNextSpell;
    public CFPTUIStaticCounterController DamageAbsortion;
    public CFPTUIStaticCounterController Taunt;

    public CFPTUIStaticCounterController Stun;
    public CFPTUIStaticCounterController Freeze;
    public CFPTUIStaticCounterController Poison;
    public CFPTUIStaticCounterController LosingMana;
    public CFPTUIStaticCounterController RecharginMana;

    /// <summary>
    /// Card definition. Its ShortDetailsData supplies the Show flags and its Id is used to find the
    /// creature; it is null when CardId did not resolve, which makes Refresh do nothing.
    /// </summary>
    protected CFPTCardData cardData;
    /// <summary>
    /// Stats for the player's current level of the card. Health, LifeTime, DeployTime and
    /// AttackSpeed come from it directly, and every action amount is looked up through it.
    /// </summary>
    protected CFPTCardLevelData cardLevelData;

    #region UIController methods
    protected override void LoadControllers()
    {
        base.LoadControllers();
        // Card data is loaded here after the base controllers, so the cached fields are ready for
        // the Refresh call at the end of InitControllers.
        LoadCardData();
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        //Initialize controllers where values do not changes
        if (AttackDamage != null)
        {
            AttackDamage.Init(true);
        }
        if (DamagePerSecond != null)
        {
            DamagePerSecond.Init(true);
        }
        if (Heal != null)
        {
            Heal.Init(true);
        }
        // Runs after the base init and the three Init(true) calls, so those counters are set up
        // before values are written into them.
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        // All three must be present because every branch reads the Show flags and the level stats;
        // with any one missing, the counters keep whatever they showed before.
        if (cardData != null && cardLevelData != null && cardData.ShortDetailsData != null)
        {
            if (Health != null)
            {
                Health.SetValue(cardLevelData.Health.ToString());
                Health.gameObject.SetActive(cardData.ShortDetailsData.ShowHealth);
                Health.Refresh();
            }
            if (Lifetime != null)
            {
                Lifetime.SetValue(cardLevelData.LifeTime.ToString());
                Lifetime.gameObject.SetActive(cardData.ShortDetailsData.ShowLifetime);
                Lifetime.Refresh();
            }
            if (DeployTime != null)
            {
                DeployTime.SetValue(cardLevelData.DeployTime.ToString());
                DeployTime.gameObject.SetActive(cardData.ShortDetailsData.ShowDeployTime);
                DeployTime.Refresh();
            }
            if (AttackDamage != null)
            {
                // The first id in this array that the level defines wins. For a card with both
                // damageOnDeploy and damageOnAttack, the damageOnDeploy amount is shown.
                CFPTCardLevelActionData attackDamageActionData = GetCardLevelActionData(new string[] { "damageOnDeploy", "damageOnDestroy", "damageWithRangeOnDeploy", "damageWithRangeOnDestroy", "damageOnAttack", "poison", "blowfish" });
                // With no matching action the value falls back to 0, but the line below hides the
                // counter, so that 0 is never visible.
                float attackDamage = (attackDamageActionData != null) ? attackDamageActionData.Amount : 0;
                AttackDamage.SetValue(attackDamage.ToString());
                AttackDamage.gameObject.SetActive(cardData.ShortDetailsData.ShowAttackDamage && attackDamageActionData != null);
                AttackDamage.Refresh();
            }
            if (AttackExtraPoints != null)
            {
                CFPTCardLevelActionData attackExtraPointsActionData = GetCardLevelActionData(new string[] { "addAttackExtraPointsOnDeploy", "addAttackExtraPointsOnDestroy", "addAttackExtraPointsOverTime" });
                float attackExtraPoints = (attackExtraPointsActionData != null) ? attackExtraPointsActionData.Amount : 0;
                AttackExtraPoints.SetValue(attackExtraPoints.ToString());
                AttackExtraPoints.gameObject.SetActive(cardData.ShortDetailsData.ShowAttackExtraPoints && attackExtraPointsActionData != null);
                AttackExtraPoints.Refresh();
            }
            if (AttackSpeed != null)
            {
                AttackSpeed.SetValue(cardLevelData.AttackSpeed.ToString());
                AttackSpeed.gameObject.SetActive(cardData.ShortDetailsData.ShowAttackSpeed);
                AttackSpeed.Refresh();
            }
            if (DamagePerSecond != null)
            {
                // Order matters here: damageOverTime takes precedence over damageOnAttack, and
                // poison is used only when neither of the others exists.
                CFPTCardLevelActionData damagePerSecondActionData = GetCardLevelActionData(new string[] { "damageOverTime", "damageOnAttack", "poison" });
                // Damage per second is the action amount multiplied by the level's AttackSpeed.
                // For example, an amount of 20 at an attack speed of 1.5 displays 30; with no
                // action the value is 0 and the counter is hidden.
                float damagePerSecond = (damagePerSecondActionData != null) ? damagePerSecondActionData.Amount * cardLevelData.AttackSpeed : 0;
                DamagePerSecond.SetValue(damagePerSecond.ToString());
                DamagePerSecond.gameObject.SetActive(cardData.ShortDetailsData.ShowDamagePerSecond && damagePerSecondActionData != null);
                DamagePerSecond.Refresh();
            }
            // Speed and range come from the creature tied to the card, not from level data, so
            // cards without a creature cannot show them.
            CFPTGameCreature creature = Singleton<CFPTCreatureManagerImpl>.Instance.GetGameCreatureFromCardId(cardData.Id);
            if (creature != null && creature.CreatureData != null)
            {
                if (Speed != null)
                {
                    Speed.SetValue(creature.CreatureData.MoveSpeed.ToString());
                    Speed.gameObject.SetActive(cardData.ShortDetailsData.ShowSpeed);
                    Speed.Refresh();
                }
                if (Range != null)
                {
                    Range.SetValue(creature.CreatureData.AttackRange.ToString());
                    Range.gameObject.SetActive(cardData.ShortDetailsData.ShowRange);
                    Range.Refresh();
                }
            }
            else
            {
                // When there is no creature or creature data, only visibility is changed: the old
                // value stays in the counter but is hidden, whatever the Show flags say.
                if (Speed != null)
                {
                    Speed.gameObject.SetActive(false);
                }
                if (Range != null)
                {
                    Range.gameObject.SetActive(false);
                }
            }
            if (AddMana != null)
            {
                // Mana gains applied once or over time are checked before mana regen, so a card
                // with both shows the direct mana amount.
                CFPTCardLevelActionData addManaActionData = GetCardLevelActionData(new string[] { "addManaOnDeploy", "addManaOnDestroy", "addManaOverTime", "addManaRegenOnDeploy", "addManaRegenOnDestroy", "addManaRegenOverTime" });
                float addMana = (addManaActionData != null) ? addManaActionData.Amount : 0;
                AddMana.SetValue(addMana.ToString());
                AddMana.gameObject.SetActive(cardData.ShortDetailsData.ShowAddMana && addManaActionData != null);
                AddMana.Refresh();
            }
            if (ManaSteal != null)
            {
                CFPTCardLevelActionData manaStealActionData = GetCardLevelActionData(new string[] { "stealManaOverTime" });
                float manaSteal = (manaStealActionData != null) ? manaStealActionData.Amount : 0;
                ManaSteal.SetValue(manaSteal.ToString());
                ManaSteal.gameObject.SetActive(cardData.ShortDetailsData.ShowManaSteal && manaStealActionData != null);
                ManaSteal.Refresh();
            }
            if (Heal != null)
            {
                // Both addHealth and healCreature actions feed one Heal counter, and the addHealth
                // variants take precedence.
                CFPTCardLevelActionData healCreatureActionData = GetCardLevelActionData(new string[] { "addHealthOnDeploy", "addHealthOnDestroy", "addHealthOverTime", "healCreatureOnDeploy", "healCreatureOnDestroy", "healCreatureOverTime" });
                float healCreature = (healCreatureActionData != null) ? healCreatureActionData.Amount : 0;
                Heal.SetValue(healCreature.ToString());
                Heal.gameObject.SetActive(cardData.ShortDetailsData.ShowHeal && healCreatureActionData != null);
                Heal.Refresh();
            }
            if (DebuffLifetime != null)
            {
                CFPTCardLevelActionData debuffLifetimeMultiplierActionData = GetCardLevelActionData(new string[] { "addDebuffLifetimeMultiplierOnDeploy", "addDebuffLifetimeMultiplierOnDestroy", "addDebuffLifetimeMultiplierOverTime" });
                float debuffLifetimeMultiplier = (debuffLifetimeMultiplierActionData != null) ? debuffLifetimeMultiplierActionData.Amount : 0;
                DebuffLifetime.SetValue(debuffLifetimeMultiplier.ToString());
                DebuffLifetime.gameObject.SetActive(cardData.ShortDetailsData.ShowDebuffLifetime && debuffLifetimeMultiplierActionData != null);
                DebuffLifetime.Refresh();
            }
            if (CancelNextSpell != null)
            {
                CFPTCardLevelActionData cancelNextSpellActionData = GetCardLevelActionData(new string[] { "cancelNextSpellOnDeploy", "cancelNextSpellOnDestroy", "cancelNextSpellOverTime" });
                float cancelNextSpell = (cancelNextSpellActionData != null) ? cancelNextSpellActionData.Amount : 0;
                CancelNextSpell.SetValue(cancelNextSpell.ToString());
                CancelNextSpell.gameObject.SetActive(cardData.ShortDetailsData.ShowCancelNextSpell && cancelNextSpellActionData != null);
                CancelNextSpell.Refresh();
            }
            if (DamageAbsortion != null)
            {
                CFPTCardLevelActionData damageAbsortionActionData = GetCardLevelActionData(new string[] { "damageAbsortionOnDeploy", "damageAbsortionOnDestroy", "damageAbsortionOverTime" });
                float damageAbsortion = (damageAbsortionActionData != null) ? damageAbsortionActionData.Amount : 0;
                DamageAbsortion.SetValue(damageAbsortion.ToString());
                DamageAbsortion.gameObject.SetActive(cardData.ShortDetailsData.ShowDamageAbsortion && damageAbsortionActionData != null);
                DamageAbsortion.Refresh();
            }
            if (Taunt != null)
            {
                CFPTCardLevelActionData tauntActionData = GetCardLevelActionData(new string[] { "changeOpponentTargetsToMeleeOnDeploy", "changeOpponentTargetsToMeleeOnDestroy", "changeOpponentTargetsToMeleeOverTime" });
                // Taunt shows only that the effect exists: the value stays blank, and the action
                // lookup serves only to decide visibility.
                Taunt.SetValue(string.Empty);
                Taunt.gameObject.SetActive(cardData.ShortDetailsData.ShowTaunt && tauntActionData != null);
                Taunt.Refresh();
            }
            if (Stun != null)
            {
                // This and the following status counters have no action lookup; they appear purely
                // according to their Show flag, with a blank value.
                Stun.SetValue(string.Empty);
                Stun.gameObject.SetActive(cardData.ShortDetailsData.ShowStun);
                Stun.Refresh();
            }
            if (Freeze != null)
            {
                Freeze.SetValue(string.Empty);
                Freeze.gameObject.SetActive(cardData.ShortDetailsData.ShowFreeze);
                Freeze.Refresh();
            }
            if (Poison != null)
            {
                Poison.SetValue(string.Empty);
                Poison.gameObject.SetActive(cardData.ShortDetailsData.ShowPoison);
                Poison.Refresh();
            }
            if (LosingMana != null)
            {
                LosingMana.SetValue(string.Empty);
                LosingMana.gameObject.SetActive(cardData.ShortDetailsData.ShowLosingMana);
                LosingMana.Refresh();
            }
            if (RecharginMana != null)
            {
                RecharginMana.SetValue(string.Empty);
                RecharginMana.gameObject.SetActive(cardData.ShortDetailsData.ShowRecharginMana);
                RecharginMana.Refresh();
            }
        }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Resolves the card by CardId, then picks the level data matching the level the player holds
    /// for that card. It is virtual, so subclasses can source the card differently.
    /// </summary>
    public virtual void LoadCardData()
    {
        if (!string.IsNullOrEmpty(CardId))
        {
            cardData = Singleton<CFPTCardManagerImpl>.Instance.GetCardData(CardId);
            if (cardData != null)
            {
                cardLevelData = cardData.GetLevel(Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCardLevel(CardId));
            }
            else
            {
                // On failure cardData becomes null while cardLevelData keeps any earlier value;
                // the Refresh guard still skips everything because cardData is null.
                Debug.LogError("Es probable que :" + CardId + " este mal escrito");
            }
        }
    }
    #endregion
    #region Protected methods
    /// <summary>
    /// Returns the first action, in array order, that the cached level defines. Null or empty ids
    /// are skipped. The result is null for a null or empty array, for missing level data, or when
    /// nothing matches.
    /// </summary>
    protected CFPTCardLevelActionData GetCardLevelActionData(string[] actionIds)
    {
        CFPTCardLevelActionData actionData = null;
        if (actionIds != null && actionIds.Length > 0 && cardLevelData != null)
        {
            foreach (string actionId in actionIds)
            {
                if (!string.IsNullOrEmpty(actionId))
                {
                    actionData = cardLevelData.GetActionData(actionId);
                    if (actionData != null)
                    {
                        // Stopping here is required, because actionData is reassigned on every
                        // pass: without the break, a later id that is not found would overwrite a
                        // match with null.
                        break;
                    }
                }
            }
        }
        return actionData;
    }
    #endregion
}
