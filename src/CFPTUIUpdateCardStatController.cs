/*
 * Builds display strings for one card stat at the player's current card level, optionally followed
 * by a colored delta to the next level. GetStatText looks up the card data and the player's copy
 * of the card, reads the current and next level data, picks a value and format per stat, and
 * formats both numbers with two decimals. Stats read either a direct field of the level data or
 * the sum of the Amount of several named level actions, gathered by GetCardLevelActionsData and
 * added by GetLevelActionsDataAmount. Each public Get...Text method fixes the stat passed to
 * GetStatText.
 */
using System.Collections.Generic;

public class CFPTUIUpdateCardStatController
{
	/// <summary>
	/// Plain formats take only the current value as {0}; the suffix shows the unit: none, per
	/// second, seconds or percent.
	/// </summary>
	public const string DEFAULT_FORMAT				= "{0}";
	public const string DOT_FORMAT              	= "{0}/s";
	public const string TIME_FORMAT              	= "{0}s";
	public const string PERCENTAGE_FORMAT           = "{0}%";
	/// <summary>
	/// Upgrade formats put the current value in {0}, then a rich-text color span holding the sign
	/// in {1} and the delta in {2}; e.g. 100 with a delta of 10 gives "100.00
	/// &lt;color=…&gt;+10.00&lt;/color&gt;".
	/// </summary>
	public const string DEFAULT_UPGRADE_FORMAT      = "{0} <color=#29D811FF>{1}{2}</color>";
	public const string DOT_UPGRADE_FORMAT          = "{0}/s <color=#29D811FF>{1}{2}/s</color>";
	public const string TIME_UPGRADE_FORMAT         = "{0}s <color=#29D811FF>{1}{2}s</color>";
	public const string PERCENTAGE_UPGRADE_FORMAT   = "{0}% <color=#29D811FF>{1}{2}%</color>";

    /// <summary>
    /// Returns null when cardId is null or empty, when the card manager has no data for it, or when
    /// no level data exists for the player's level; otherwise returns formatted text, even for a
    /// stat that has no matching case.
    /// </summary>
    protected static string GetStatText(string cardId, CFPTCardStat stat, bool upgradeText = false)
    {
        string result = null;
        if (string.IsNullOrEmpty(cardId) == false)
        {
            CFPTCardData cardData                       = Singleton<CFPTCardManagerImpl>.Instance.GetCardData(cardId);
            CFPTPlayerCardData playerCardData           = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCard(cardId);
            // A card the player does not own is treated as a level 0 card with no experience, so
            // stats for unowned cards still resolve.
            if (playerCardData == null)
            {
                playerCardData = new CFPTPlayerCardData();
                playerCardData.Id = cardId;
                playerCardData.Level = 0;
                playerCardData.Experience = 0;
            }
            if (cardData != null && playerCardData != null)
            {
                // Both levels are looked up by the card data's Id and the player's level, so a
                // level 0 card compares level 0 with level 1.
                CFPTCardLevelData cardLevelData         = Singleton<CFPTCardManagerImpl>.Instance.GetCardLevelData(cardData.Id, playerCardData.Level);
                // May be null at the last level; every stat then shows a zero delta.
                CFPTCardLevelData cardNextLevelData     = Singleton<CFPTCardManagerImpl>.Instance.GetCardLevelData(cardData.Id, playerCardData.Level + 1);

                // Without data for the current level nothing is formatted and the method returns
                // null.
                if (cardLevelData != null)
                {
                    // A stat with no case below keeps these defaults and formats as "0.00", also
                    // when an upgrade is requested, because the plain format ignores the extra
                    // arguments.
                    float upgradeAmount     = 0f;
                    float amount            = 0f;
                    string format = DEFAULT_FORMAT;
                    // -->Select stat value to show
                    switch (stat)
                    {
                        // Health reads the level data field directly; e.g. 100 now and 110 next
                        // gives an upgrade amount of 10.
                        case CFPTCardStat.Health:
                            amount              = cardLevelData.Health;
                            upgradeAmount       = cardNextLevelData == null ? 0 : cardNextLevelData.Health - cardLevelData.Health;
                            // The upgrade format is used only when requested and the delta is
                            // non-zero; otherwise only the current value prints, since
                            // string.Format ignores the unused sign and delta arguments.
                            format = (upgradeText && upgradeAmount != 0f) ? DEFAULT_UPGRADE_FORMAT : DEFAULT_FORMAT;
                            break;
                        // LifeTime, DeployTime, Stun and Freeze use the seconds formats; Stun and
                        // Freeze also read the LifeTime field.
                        case CFPTCardStat.LifeTime:
                            amount              = cardLevelData.LifeTime;
                            upgradeAmount       = cardNextLevelData == null ? 0 : cardNextLevelData.LifeTime - cardLevelData.LifeTime;
                            format = (upgradeText && upgradeAmount != 0f) ? TIME_UPGRADE_FORMAT : TIME_FORMAT;
                            break;
                        case CFPTCardStat.DeployTime:
                            amount              = cardLevelData.DeployTime;
                            upgradeAmount       = cardNextLevelData == null ? 0 : cardNextLevelData.DeployTime - cardLevelData.DeployTime;
                            format = (upgradeText && upgradeAmount != 0f) ? TIME_UPGRADE_FORMAT : TIME_FORMAT;
                            break;
                        case CFPTCardStat.Damage:
                            // Damage sums the Amount of every listed action present on the level;
                            // e.g. damageOnDeploy 30 plus damageOnDestroy 20 shows "50.00", and
                            // actions the level lacks add nothing.
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "damageOnDeploy", "damageOnDestroy", "blowfish", "damageOnAttack", "damageWithRangeOnDeploy", "damageWithRangeOnDestroy" });
                            // The delta is the next level's sum minus the current sum, so it can
                            // be negative.
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "damageOnDeploy", "damageOnDestroy", "blowfish", "damageOnAttack", "damageWithRangeOnDeploy", "damageWithRangeOnDestroy" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? DEFAULT_UPGRADE_FORMAT : DEFAULT_FORMAT;
                            break;
                        case CFPTCardStat.AttackExtraPoints:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "addAttackExtraPointsOnDeploy" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "addAttackExtraPointsOnDeploy" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? DEFAULT_UPGRADE_FORMAT : DEFAULT_FORMAT;
                            break;
                        case CFPTCardStat.AttackSpeed:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "addAttackSpeedOnDeploy" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "addAttackSpeedOnDeploy" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? TIME_UPGRADE_FORMAT : TIME_FORMAT;
                            break;
                        case CFPTCardStat.DamagePerSecond:
                            // vampOnAttack counts toward both this per-second damage and
                            // HealOverTime, so one action's amount appears in two stats.
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "poison", "damageOverTime", "damageWithRangeOverTime", "vampOnAttack" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "poison", "damageOverTime", "damageWithRangeOverTime", "vampOnAttack" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? DOT_UPGRADE_FORMAT : DOT_FORMAT;
                            break;
                        case CFPTCardStat.ManaRegenRate:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "addManaOverTime", "addManaRegenOnDeploy" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "addManaOverTime", "addManaRegenOnDeploy" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? DOT_UPGRADE_FORMAT : DOT_FORMAT;
                            break;
                        case CFPTCardStat.ManaSteal:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "stealManaOverTime", "removeOpponentManaOverTime" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "stealManaOverTime", "removeOpponentManaOverTime" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? DOT_UPGRADE_FORMAT : DOT_FORMAT;
                            break;
                        case CFPTCardStat.CancelNextSpell:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "cancelNextSpellOnDeploy", "cancelNextSpellOnDestroy", "cancelNextSpellOverTime" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "cancelNextSpellOnDeploy", "cancelNextSpellOnDestroy", "cancelNextSpellOverTime" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? DEFAULT_UPGRADE_FORMAT : DEFAULT_FORMAT;
                            break;
                        case CFPTCardStat.Heal:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "addHealthOnDeploy", "addHealthOnDestroy" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "addHealthOnDeploy", "addHealthOnDestroy" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? DEFAULT_UPGRADE_FORMAT : DEFAULT_FORMAT;
                            break;
                        case CFPTCardStat.HealOverTime:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "addHealthOverTime", "vampOnAttack" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "addHealthOverTime", "vampOnAttack" }) - amount;
                            format = (upgradeText && upgradeAmount != 0f) ? DOT_UPGRADE_FORMAT : DOT_FORMAT;
                            break;
                        // Multiplier and absorption values are stored as fractions and scaled by
                        // 100 after the delta is taken; e.g. 0.25 now and 0.30 next shows "25.00%
                        // <color=…>+5.00%</color>".
                        case CFPTCardStat.DebuffLifetimeMultiplier:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "addDebuffLifeTimeMultiplierOnDeploy" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "addDebuffLifeTimeMultiplierOnDeploy" }) - amount;
                            amount              = amount * 100;
                            upgradeAmount       = upgradeAmount * 100;
                            format = (upgradeText && upgradeAmount != 0f) ? PERCENTAGE_UPGRADE_FORMAT : PERCENTAGE_FORMAT;
                            break;
                        case CFPTCardStat.DamageAbsortion:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "damageAbsortionOnDeploy" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "damageAbsortionOnDeploy" }) - amount;
                            amount              = amount * 100;
                            upgradeAmount       = upgradeAmount * 100;
                            format = (upgradeText && upgradeAmount != 0f) ? PERCENTAGE_UPGRADE_FORMAT : PERCENTAGE_FORMAT;
                            break;
                        // Cost reads the level data field; a drop from 5 to 4 gives -1, which gets
                        // no "+" and shows as "-1.00" inside the upgrade span.
                        case CFPTCardStat.Cost:
                            amount              = cardLevelData.Cost;
                            upgradeAmount       = cardNextLevelData == null ? 0 : cardNextLevelData.Cost - cardLevelData.Cost;
                            format = (upgradeText && upgradeAmount != 0f) ? DEFAULT_UPGRADE_FORMAT : DEFAULT_FORMAT;
                            break;
                        case CFPTCardStat.CostMultiplier:
                            amount              = GetLevelActionsDataAmount(cardLevelData,      new List<string>() { "addCostMultiplierOnDeploy" });
                            upgradeAmount       = cardNextLevelData == null ? 0 : GetLevelActionsDataAmount(cardNextLevelData,  new List<string>() { "addCostMultiplierOnDeploy" }) - amount;
                            amount              = amount * 100;
                            upgradeAmount       = upgradeAmount * 100;
                            format = (upgradeText && upgradeAmount != 0f) ? PERCENTAGE_UPGRADE_FORMAT : PERCENTAGE_FORMAT;
                            break;
                        case CFPTCardStat.Stun:
                            amount              = cardLevelData.LifeTime;
                            upgradeAmount       = cardNextLevelData == null ? 0 : cardNextLevelData.LifeTime - cardLevelData.LifeTime;
                            format = (upgradeText && upgradeAmount != 0f) ? TIME_UPGRADE_FORMAT : TIME_FORMAT;
                            break;
                        case CFPTCardStat.Freeze:
                            amount              = cardLevelData.LifeTime;
                            upgradeAmount       = cardNextLevelData == null ? 0 : cardNextLevelData.LifeTime - cardLevelData.LifeTime;
                            format = (upgradeText && upgradeAmount != 0f) ? TIME_UPGRADE_FORMAT : TIME_FORMAT;
                            break;
                    }
                    // <--Select stat value to show
                    result              = upgradeText ? string.Format(format, amount.ToString("N2"), upgradeAmount >= 0 ? "+" : string.Empty, upgradeAmount.ToString("N2")) : string.Format(format, amount.ToString("N2"));
                }
            }
        }
        // Both numbers use "N2": two decimals with the current culture's separators, e.g. 1234.5
        // as "1,234.50" in an English culture; "+" is added only for a delta of zero or more.
        return result;
    }

    /// <summary>
    /// Pass upgradeText true to append the next-level delta; false gives only the current value,
    /// e.g. "100.00".
    /// </summary>
    public static string GetHealthText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.Health, upgradeText);
    }

    public static string GetLifetimeText(string cardId, bool upgradeText)
    {
        // Seconds format: a lifetime of 12 gives "12.00s".
        return GetStatText(cardId, CFPTCardStat.LifeTime, upgradeText);
    }

    public static string GetDeploytimeText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.DeployTime, upgradeText);
    }

    public static string GetDamageText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.Damage, upgradeText);
    }

    public static string GetDamageAbsortionText(string cardId, bool upgradeText)
    {
        // Percentage format: an absorption of 0.4 gives "40.00%".
        return GetStatText(cardId, CFPTCardStat.DamageAbsortion, upgradeText);
    }

    public static string GetDamagePerSecondText(string cardId, bool upgradeText)
    {
        // Per-second format: 7.5 gives "7.50/s".
        return GetStatText(cardId, CFPTCardStat.DamagePerSecond, upgradeText);
    }

    public static string GetAttackExtraPointsText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.AttackExtraPoints, upgradeText);
    }

    public static string GetAttackSpeedText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.AttackSpeed, upgradeText);
    }

    public static string GetManaRegenText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.ManaRegenRate ,upgradeText);
    }

    public static string GetManaStealText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.ManaSteal, upgradeText);
    }

    public static string GetCancelNextSpellText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.CancelNextSpell, upgradeText);
    }

    public static string GetHealText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.Heal, upgradeText);
    }

    public static string GetHealOverTimeText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.HealOverTime, upgradeText);
    }

    public static string GetDebuffLifetimeMultiplierText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.DebuffLifetimeMultiplier, upgradeText);
    }

    public static string GetCostText(string cardId, bool upgradeText)
    {
        // Cost can drop between levels, giving a delta that carries its own minus sign.
        return GetStatText(cardId, CFPTCardStat.Cost, upgradeText);
    }

    public static string GetCostMultiplierText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.CostMultiplier, upgradeText);
    }

    public static string GetStunText(string cardId, bool upgradeText)
    {
        // Shows the same LifeTime value as GetLifetimeText, under a different stat.
        return GetStatText(cardId, CFPTCardStat.Stun, upgradeText);
    }

    public static string GetFreezeText(string cardId, bool upgradeText)
    {
        return GetStatText(cardId, CFPTCardStat.Freeze, upgradeText);
    }

    /// <summary>
    /// Adds the Amount of every action found for the given ids; returns 0 for a null level, no ids
    /// or no matching actions, and skips null entries.
    /// </summary>
    protected static float GetLevelActionsDataAmount(CFPTCardLevelData cardLevelData, List<string> actionsId)
    {
        float amount = 0f;
        // The helper returns a list in every case, possibly empty.
        List<CFPTCardLevelActionData> actionsData = GetCardLevelActionsData(cardLevelData, actionsId);
        if (actionsData != null && actionsData.Count > 0)
        {
            foreach (CFPTCardLevelActionData data in actionsData)
            {
                if (data != null)
                {
                    amount += data.Amount;
                }
            }
        }
        return amount;
    }

    /// <summary>
    /// Looks up each id in order with GetActionData and collects every non-null result; returns an
    /// empty list when the ids or the level's Actions are missing, and an id listed twice is
    /// counted twice.
    /// </summary>
    protected static List<CFPTCardLevelActionData> GetCardLevelActionsData(CFPTCardLevelData cardLevelData, List<string> actionsId)
    {
        List<CFPTCardLevelActionData> result = new List<CFPTCardLevelActionData>();
        if (actionsId != null && actionsId.Count > 0 && cardLevelData != null && cardLevelData.Actions != null)
        {
            foreach (string id in actionsId)
            {
                // Null or empty ids are skipped rather than passed to GetActionData.
                if (string.IsNullOrEmpty(id) == false)
                {
                    CFPTCardLevelActionData actionData = cardLevelData.GetActionData(id);
                    if (actionData != null)
                    {
                        result.Add(actionData);
                    }
                }
            }
        }
        return result;
    }
}
