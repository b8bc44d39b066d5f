/*
 * Shows how a single card's stats change between the player's current card level and the level
 * just below it. Refresh resolves the card data, the player's copy of the card and the two level
 * records through the card and player manager singletons. Then, for each assigned stat controller,
 * it computes the current value and the difference from the previous level. Plain stats read a
 * field of the level record directly, while action-based stats sum the Amount of named actions
 * through GetLevelActionsDataAmount, which gathers the matching actions with
 * GetCardLevelActionsData. A stat is shown only when a Show flag on the card or on the current
 * level is set and its value actually changed.
 */
using System.Collections.Generic;
using UnityEngine;

// Card controllers are used to display/show the characterstics of cards as stasts
// This component is like an easy way to get information about cards of any player
// The values shown on this component are calculated based on the same file
public class CFPTUICardStatsListController : UIController
{
    /// <summary>
    /// Card to describe; when it is null or empty, Refresh does nothing beyond the base refresh, so
    /// the stat controllers keep their previous values and visibility.
    /// </summary>
    public string CardId;
    /// <summary>
    /// The seventeen stat slots below are optional; any left unassigned is skipped by its null
    /// check in Refresh, so a layout can wire only the stats it displays.
    /// </summary>
    public CFPTUICardStatController HealthStat;
    public CFPTUICardStatController LifetimeStat;
    public CFPTUICardStatController DeployTimeStat;
    public CFPTUICardStatController AttackDamageStat;
    public CFPTUICardStatController AttackExtraPointsStat;
    public CFPTUICardStatController AttackSpeedStat;
    public CFPTUICardStatController DamageOverTimeStat;
    public CFPTUICardStatController AddManaStat;
    public CFPTUICardStatController ManaStealStat;
    public CFPTUICardStatController HealStat;
    public CFPTUICardStatController HealOverTimeStat;
    public CFPTUICardStatController DebuffLifetimeStat;
    public CFPTUICardStatController DamageAbsortionStat;
    public CFPTUICardStatController StunStat;
    public CFPTUICardStatController FreezeStat;
    public CFPTUICardStatController CostStat;
    public CFPTUICardStatController CostReductionStat;

    /// <summary>
    /// Refreshes right after the base initialization so the stats are filled as soon as the
    /// controller is set up; a later change of CardId takes effect only on another Refresh call.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();
        Refresh();
    }

    /// <summary>
    /// Nested guards stop the whole update at the first missing piece: card id, card data, the
    /// player's card entry, the current level record or the previous level record. Only when all
    /// five exist are the stat slots updated, one after another, each with the same three steps:
    /// SetValues, SetActive, then Init(true).
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        if (!string.IsNullOrEmpty(CardId))
        {
            CFPTCardData cardData = Singleton<CFPTCardManagerImpl>.Instance.GetCardData(CardId);
            // The card data confirms the card exists, supplies the Id used for the level lookups
            // and carries the card-wide UpgradeDetailsData Show flags read by every stat below.
            if (cardData != null)
            {
                // The level used below is read from the player's copy of the card; if the player
                // manager returns null for this id, no stat is updated.
                CFPTPlayerCardData playerCardData = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCard(CardId);
                if (playerCardData != null)
                {
                    CFPTCardLevelData currentCardLevelData = Singleton<CFPTCardManagerImpl>.Instance.GetCardLevelData(cardData.Id, playerCardData.Level);
                    // The comparison level is Level - 1; for example, at level 3 the stats compare
                    // level 3 against level 2. When no record comes back for that lower level, the
                    // check below skips every stat, and each keeps its earlier state.
                    CFPTCardLevelData previousCardLevelData = Singleton<CFPTCardManagerImpl>.Instance.GetCardLevelData(cardData.Id, playerCardData.Level - 1);

                    if (currentCardLevelData != null)
                    {
                        if (previousCardLevelData != null)
                        {
                            if (HealthStat != null)    
                            {   
                                // Worked example: current Health 120 and previous 100 give a
                                // differential of 20, passed with the flag true; a drop from 100
                                // to 95 gives -5 with the flag false.
                                float healthDiferential = currentCardLevelData.Health - previousCardLevelData.Health;
                                // The third argument is true only for a strictly positive change,
                                // so a decrease and no change both pass false.
                                HealthStat.SetValues(currentCardLevelData.Health, healthDiferential, (healthDiferential > 0) ? true : false);
                                // Visibility needs two things: the card-wide or the per-level Show
                                // flag for this stat, and a nonzero differential. With Show set
                                // but Health equal at both levels, the slot is hidden. With Health
                                // changed but neither flag set, it is hidden too.
                                HealthStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowHealth == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowHealth == true) && healthDiferential != 0.0f );
                                // Init(true) is called last, after SetValues and SetActive, and
                                // the other stat blocks below keep the same order.
                                HealthStat.Init(true);
                            }

                            if (LifetimeStat != null)    
                            {   
                                // Lifetime and deploy time follow the health pattern exactly,
                                // reading the LifeTime and DeployTime fields of the two level
                                // records instead of summing actions.
                                float lifetimeDiferential = currentCardLevelData.LifeTime - previousCardLevelData.LifeTime;
                                LifetimeStat.SetValues(currentCardLevelData.LifeTime, lifetimeDiferential, (lifetimeDiferential > 0) ? true : false);
                                LifetimeStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowLifetime == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowLifetime == true) && lifetimeDiferential != 0.0f );
                                LifetimeStat.Init(true);
                            }

                            if (DeployTimeStat != null)    
                            {   
                                float deployTimeDiferential = currentCardLevelData.DeployTime - previousCardLevelData.DeployTime;
                                DeployTimeStat.SetValues(currentCardLevelData.DeployTime, deployTimeDiferential, (deployTimeDiferential > 0) ? true : false);
                                DeployTimeStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowDeployTime == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowDeployTime == true) && deployTimeDiferential != 0.0f );
                                DeployTimeStat.Init(true);
                            }

                            if (AttackDamageStat != null)    
                            {   
                                // Attack damage is not a single field: it is the sum of the Amount
                                // of each listed damage action the level defines, whether
                                // triggered on deploy, on destroy, on attack or with range. For
                                // example, damageOnDeploy 40 plus damageOnAttack 15 gives 55; an
                                // action absent from the level adds nothing.
                                float previousCardLevelDataDamage = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"damageOnDeploy", "damageOnDestroy", "blowfish", "damageOnAttack", "damageWithRangeOnDeploy", "damageWithRangeOnDestroy"});
                                float currentCardLevelDataDamage = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"damageOnDeploy", "damageOnDestroy", "blowfish", "damageOnAttack", "damageWithRangeOnDeploy", "damageWithRangeOnDestroy"});
                                // Both totals come from the same ID list, so a damage action that
                                // first appears at the current level counts its full Amount as the
                                // gain; for example, a previous total of 55 and a current total of
                                // 70 give a differential of 15.
                                float damageActionDiferential = currentCardLevelDataDamage - previousCardLevelDataDamage;
                                AttackDamageStat.SetValues(currentCardLevelDataDamage, damageActionDiferential, (damageActionDiferential > 0) ? true : false);
                                AttackDamageStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowAttackDamage == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowAttackDamage == true) && damageActionDiferential != 0.0f );
                                AttackDamageStat.Init(true);
                            }

                            if (AttackExtraPointsStat != null)    
                            {   
                                // Single-ID lists still go through the summing helper, which gives
                                // 0 when the level lacks the action; if neither level has it, the
                                // differential is 0 and the slot is hidden.
                                float previousCardLevelDataAttackExtra = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"addAttackExtraPointsOnDeploy"});
                                float currentCardLevelDataAttackExtra = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"addAttackExtraPointsOnDeploy"});
                                float attackExtraActionDiferential = currentCardLevelDataAttackExtra - previousCardLevelDataAttackExtra;
                                AttackExtraPointsStat.SetValues(currentCardLevelDataAttackExtra, attackExtraActionDiferential, (attackExtraActionDiferential > 0) ? true : false);
                                AttackExtraPointsStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowAttackExtraPoints == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowAttackExtraPoints == true) && attackExtraActionDiferential != 0.0f );
                                AttackExtraPointsStat.Init(true);
                            }

                            if (AttackSpeedStat != null)    
                            {   
                                // Attack speed sums addAttackSpeedOnDeploy alone, in the same way
                                // as the extra attack points above.
                                float previousCardLevelDataAttackSpeed = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"addAttackSpeedOnDeploy"});
                                float currentCardLevelDataAttackSpeed = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"addAttackSpeedOnDeploy"});
                                float attackSpeedActionDiferential = currentCardLevelDataAttackSpeed - previousCardLevelDataAttackSpeed;
                                AttackSpeedStat.SetValues(currentCardLevelDataAttackSpeed, attackSpeedActionDiferential, (attackSpeedActionDiferential > 0) ? true : false);
                                AttackSpeedStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowAttackSpeed == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowAttackSpeed == true) && attackSpeedActionDiferential != 0.0f );
                                AttackSpeedStat.Init(true);
                            }

                            if (DamageOverTimeStat != null)    
                            {   
                                // Damage over time sums the poison, damage-over-time, ranged
                                // damage-over-time and vampOnAttack actions. vampOnAttack is also
                                // summed into the heal-over-time stat below, so a change in it
                                // shows up in both slots.
                                float previousCardLevelDataDamageOverTimeData = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"poison", "damageOverTime", "damageWithRangeOverTime", "vampOnAttack"});
                                float currentCardLevelDataDamageOverTimeData = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"poison", "damageOverTime", "damageWithRangeOverTime", "vampOnAttack"});
                                float damageOverTimeActionDiferential = currentCardLevelDataDamageOverTimeData - previousCardLevelDataDamageOverTimeData;
                                DamageOverTimeStat.SetValues(currentCardLevelDataDamageOverTimeData, damageOverTimeActionDiferential, (damageOverTimeActionDiferential > 0) ? true : false);
                                // This slot is governed by the ShowDamagePerSecond flags rather
                                // than a flag named after the slot.
                                DamageOverTimeStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowDamagePerSecond == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowDamagePerSecond == true) && damageOverTimeActionDiferential != 0.0f );
                                DamageOverTimeStat.Init(true);
                            }

                            if (AddManaStat != null)    
                            {   
                                // Added mana combines the over-time and on-deploy regeneration
                                // actions into one number; for example, 2 and 3 give 5.
                                float previousCardLevelDataAddManaOverTimeData = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"addManaOverTime", "addManaRegenOnDeploy"});
                                float currentCardLevelDataAddManaOverTimeData = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"addManaOverTime", "addManaRegenOnDeploy"});
                                float addManaOverTimeActionDiferential = currentCardLevelDataAddManaOverTimeData - previousCardLevelDataAddManaOverTimeData;
                                AddManaStat.SetValues(currentCardLevelDataAddManaOverTimeData, addManaOverTimeActionDiferential, (addManaOverTimeActionDiferential > 0) ? true : false);
                                AddManaStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowAddMana == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowAddMana == true) && addManaOverTimeActionDiferential != 0.0f );
                                AddManaStat.Init(true);
                            }

                            if (ManaStealStat != null)    
                            {   
                                // Mana steal reads stealManaOverTime alone; a previous Amount of 1
                                // and a current Amount of 1.5 show 1.5 with a change of 0.5 and
                                // the flag true.
                                float previousCardLevelDataStealManaOverTimeData = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"stealManaOverTime"});
                                float currentCardLevelDataStealManaOverTimeData = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"stealManaOverTime"});
                                float stealManaOverTimeActionDiferential = currentCardLevelDataStealManaOverTimeData - previousCardLevelDataStealManaOverTimeData;
                                ManaStealStat.SetValues(currentCardLevelDataStealManaOverTimeData, stealManaOverTimeActionDiferential, (stealManaOverTimeActionDiferential > 0) ? true : false);
                                ManaStealStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowManaSteal == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowManaSteal == true) && stealManaOverTimeActionDiferential != 0.0f );
                                ManaStealStat.Init(true);
                            }

                            if (HealStat != null)    
                            {   
                                // The heal stat sums the health added on deploy and on destroy,
                                // while the heal-over-time slot below covers addHealthOverTime and
                                // vampOnAttack.
                                float previousCardLevelDataAddHealthOverTimeData = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"addHealthOnDeploy","addHealthOnDestroy"});
                                float currentCardLevelDataAddHealthOverTimeData = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"addHealthOnDeploy","addHealthOnDestroy"});
                                float addHealthOverTimeActionDiferential = currentCardLevelDataAddHealthOverTimeData - previousCardLevelDataAddHealthOverTimeData;
                                HealStat.SetValues(currentCardLevelDataAddHealthOverTimeData, addHealthOverTimeActionDiferential, (addHealthOverTimeActionDiferential > 0) ? true : false);
                                HealStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowHeal == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowHeal == true) && addHealthOverTimeActionDiferential != 0.0f );
                                HealStat.Init(true);
                            }

                            if (HealOverTimeStat != null)    
                            {   
                                float previousCardLevelDataAddHealthData = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"addHealthOverTime","vampOnAttack"});
                                float currentCardLevelDataAddHealthData = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"addHealthOverTime","vampOnAttack"});
                                float addHealthActionDiferential = currentCardLevelDataAddHealthData - previousCardLevelDataAddHealthData;
                                HealOverTimeStat.SetValues(currentCardLevelDataAddHealthData, addHealthActionDiferential, (addHealthActionDiferential > 0) ? true : false);
                                HealOverTimeStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowHealOverTime == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowHealOverTime == true) && addHealthActionDiferential != 0.0f );
                                HealOverTimeStat.Init(true);
                            }

                            if (DebuffLifetimeStat != null)    
                            {   
                                // Debuff lifetime shows the summed Amount of
                                // addDebuffLifeTimeMultiplierOnDeploy as stored in the level's
                                // action data.
                                float previousCardLevelDataDebuffLifetimeData = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"addDebuffLifeTimeMultiplierOnDeploy"});
                                float currentCardLevelDataDebuffLifetimeData = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"addDebuffLifeTimeMultiplierOnDeploy"});
                                float debuffLifetimeActionDiferential = currentCardLevelDataDebuffLifetimeData - previousCardLevelDataDebuffLifetimeData;
                                DebuffLifetimeStat.SetValues(currentCardLevelDataDebuffLifetimeData, debuffLifetimeActionDiferential, (debuffLifetimeActionDiferential > 0) ? true : false);
                                DebuffLifetimeStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowDebuffLifetime == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowDebuffLifetime == true) && debuffLifetimeActionDiferential != 0.0f );
                                DebuffLifetimeStat.Init(true);
                            }

                            if (DamageAbsortionStat != null)    
                            {   
                                // Damage absorption sums damageAbsortionOnDeploy; an ID that
                                // matches no action in either level yields 0 at both levels and
                                // hides the slot.
                                float previousCardLevelDataDamageAbsortionData = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"damageAbsortionOnDeploy"});
                                float currentCardLevelDataDamageAbsortionData = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"damageAbsortionOnDeploy"});
                                float damageAbsortionActionDiferential = currentCardLevelDataDamageAbsortionData - previousCardLevelDataDamageAbsortionData;
                                DamageAbsortionStat.SetValues(currentCardLevelDataDamageAbsortionData, damageAbsortionActionDiferential, (damageAbsortionActionDiferential > 0) ? true : false);
                                DamageAbsortionStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowDamageAbsortion == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowDamageAbsortion == true) && damageAbsortionActionDiferential != 0.0f );
                                DamageAbsortionStat.Init(true);
                            }

                            if (StunStat != null)    
                            {   
                                float stunDiferential = currentCardLevelData.LifeTime - previousCardLevelData.LifeTime;
                                StunStat.SetValues(currentCardLevelData.LifeTime, stunDiferential, (stunDiferential > 0) ? true : false);
                                StunStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowStun == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowStun == true) && stunDiferential != 0.0f );
                                StunStat.Init(true);
                            }

                            if (FreezeStat != null)    
                            {   
                                float freezeDiferential = currentCardLevelData.LifeTime - previousCardLevelData.LifeTime;
                                FreezeStat.SetValues(currentCardLevelData.LifeTime, freezeDiferential, (freezeDiferential > 0) ? true : false);
                                FreezeStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowFreeze == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowFreeze == true) && freezeDiferential != 0.0f );
                                FreezeStat.Init(true);
                            }

                            if (CostStat != null)    
                            {   
                                // Cost reads the level's Cost field; a cost that goes up gives a
                                // positive differential and so the flag true, for example 4 to 5
                                // gives 1 and true.
                                float costDiferential = currentCardLevelData.Cost - previousCardLevelData.Cost;
                                CostStat.SetValues(currentCardLevelData.Cost, costDiferential, (costDiferential > 0) ? true : false);
                                CostStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowCost == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowCost == true) && costDiferential != 0.0f );
                                CostStat.Init(true);
                            }

                            if (CostReductionStat != null)    
                            {   
                                // Cost reduction sums the addCostMultiplierOnDeploy action. Its
                                // visibility uses the same ShowCost flags as the cost slot, so one
                                // flag enables both slots.
                                float previousCardLevelDataAddCostMultiplierOnDeployData = GetLevelActionsDataAmount(previousCardLevelData, new List<string> {"addCostMultiplierOnDeploy"});
                                float currentCardLevelDataAddCostMultiplierOnDeployData = GetLevelActionsDataAmount(currentCardLevelData, new List<string> {"addCostMultiplierOnDeploy"});
                                float addCostMultiplierOnDeployActionDiferential = currentCardLevelDataAddCostMultiplierOnDeployData - previousCardLevelDataAddCostMultiplierOnDeployData;
                                CostReductionStat.SetValues(currentCardLevelDataAddCostMultiplierOnDeployData, addCostMultiplierOnDeployActionDiferential, (addCostMultiplierOnDeployActionDiferential > 0) ? true : false);
                                CostReductionStat.gameObject.SetActive((cardData.UpgradeDetailsData.ShowCost == true || currentCardLevelData.UpgradeByLevelDeatilsData.ShowCost == true) && addCostMultiplierOnDeployActionDiferential != 0.0f );
                                CostReductionStat.Init(true);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums Amount over the actions that GetCardLevelActionsData finds for the given IDs, starting
    /// from 0. A null level, a null or empty ID list, or IDs the level does not define all yield 0,
    /// so a stat missing from a level reads as zero rather than failing. Each ID contributes at
    /// most one action, so an ID repeated in the list would be counted twice.
    /// </summary>
    protected float GetLevelActionsDataAmount(CFPTCardLevelData cardLevelData, List<string> actionsId)
    {
        float totalAmount = 0.0f;
        List<CFPTCardLevelActionData> actionsData = GetCardLevelActionsData(cardLevelData, actionsId);
        // Null entries are skipped here as well as in the collector, so neither step can add a
        // null action's Amount.
        if (actionsData != null && actionsData.Count > 0)
        {
            foreach (CFPTCardLevelActionData actionData in actionsData)
            {
                if (actionData != null)
                {
                    totalAmount += actionData.Amount;
                }
            }
        }
        return totalAmount;
    }

    /// <summary>
    /// Builds a new list of the level's actions for the requested IDs, in the order of the ID list.
    /// It returns an empty list, never null, when the ID list is null or empty, the level or its
    /// Actions is null, or no ID matches. Empty or null IDs are skipped.
    /// </summary>
    protected List<CFPTCardLevelActionData> GetCardLevelActionsData(CFPTCardLevelData cardLevelData, List<string> actionsId)
    {
        List<CFPTCardLevelActionData> actionsData = new List<CFPTCardLevelActionData>();
        if (actionsId != null && actionsId.Count > 0)
        {
            if (cardLevelData != null)
            {
                if (cardLevelData.Actions != null)
                {
                    foreach (string actionId in actionsId)
                    {
                        if (!string.IsNullOrEmpty(actionId))
                        {
                            // Each ID is resolved through the level's GetActionData; an ID that
                            // resolves to null is left out, so missing actions shrink the list
                            // instead of adding null entries.
                            CFPTCardLevelActionData actionData = cardLevelData.GetActionData(actionId);
                            if (actionData != null)
                            {
                                actionsData.Add(actionData);
                            }
                        }
                    }
                }
            }
        }
        return actionsData;
    }

}
