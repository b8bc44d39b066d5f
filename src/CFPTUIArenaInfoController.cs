/*
 * Fills an arena's detail panel from the CFPTArenaData given by SetArenaData: prize coins and
 * points, registration fees, the minimum points needed to unlock it, and the player's progress
 * through the arena's points pool. Refresh reads playability from the arena manager and the points
 * already earned from the player manager. The widgets shown then depend on those two values.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIArenaInfoController : UIController
{
    /// <summary>
    /// Prize coins.
    /// </summary>
    public CFPTUIStaticCounterController PrizeCounter;

    /// <summary>
    /// Registration fee value.
    /// </summary>
    public CFPTUIStaticCounterController FeeCounter;

    /// <summary>
    /// Won points value.
    /// </summary>
    public CFPTUIStaticCounterController WinPointsCounter;

    /// <summary>
    /// Lose Points value.
    /// </summary>
    public CFPTUIStaticCounterController LosePointsCounter;

    /// <summary>
    /// Locked counter.
    /// </summary>
    public CFPTUIStaticCounterController LockedCounter;

    /// <summary>
    /// Points pool counter.
    /// </summary>
    public CFPTUIStaticCounterController PointsPoolCounter;

    /// <summary>
    /// GO to activate when player can't get points.
    /// </summary>
    public GameObject UnableToGainPointsGO;

    /// <summary>
    /// GO to activate when player can get points.
    /// </summary>
    public GameObject WinPointsGO;

    /// <summary>
    /// Data to set.
    /// </summary>
    protected CFPTArenaData Data;

    /// <summary>
    /// Arena can be played?
    /// </summary>
    protected bool ArenaCanBePlayed;

    //Public methods

    /// <summary>
    /// Refresh UI controllers.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        if (Data != null)
        {
            // This flag decides whether the fee counter or the locked counter is shown below.
            ArenaCanBePlayed = Singleton<CFPTArenaManagerImpl>.Instance.ArenaCanBePlayed(Data.Id);

            int currentPoints = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerArenaPointsObtained(Data.Id);
            int pointsPoolSize = Data.PointsPoolSize;

            // Earned points are clamped to the range 0 to the pool size, and the upper limit
            // applies only when a pool exists: with 12 points and a pool of 10 the value becomes
            // 10, and with -3 points it becomes 0.
            if (currentPoints < 0)
            {
                currentPoints = 0;
            }

            if (currentPoints > pointsPoolSize && pointsPoolSize > 0)
            {
                currentPoints = pointsPoolSize;
            }

            // Prize and requirement sections are each skipped when their data object is null, so
            // their counters keep whatever they showed before.
            if (Data.ArenaPrizeData != null)
            {
                if (PrizeCounter != null)
                {
                    PrizeCounter.SetValue(Data.ArenaPrizeData.Coins.ToString());
                    PrizeCounter.Refresh();
                }

                if (WinPointsCounter != null)
                {
                    WinPointsCounter.SetValue(Data.ArenaPrizeData.Points.ToString());
                    WinPointsCounter.Refresh();
                }
            }

            if (Data.AccesRequirementData != null)
            {
                if (FeeCounter != null)
                {
                    // Fee and locked counters are complementary: a playable arena shows its coin
                    // fee, a locked one shows the minimum points needed.
                    FeeCounter.gameObject.SetActive(ArenaCanBePlayed);
                    FeeCounter.SetValue(Data.AccesRequirementData.CoinsRegistrationFee.ToString());
                    FeeCounter.Refresh();
                }

                if (LosePointsCounter != null)
                {
                    LosePointsCounter.SetValue(Data.AccesRequirementData.PointsRegistrationFee.ToString());
                    LosePointsCounter.Refresh();
                }

                if (LockedCounter != null)
                {
                    LockedCounter.gameObject.SetActive(!ArenaCanBePlayed);
                    LockedCounter.SetValue(Data.AccesRequirementData.MinPoints.ToString());
                    LockedCounter.Refresh();
                }
            }

            if (PointsPoolCounter != null)
            {

                // A pool size of zero or less means there is no limit, so the counter reads like
                // "7/--"; otherwise it reads like "7/10".
                string maxPoints = pointsPoolSize > 0 ? pointsPoolSize.ToString() : "--";
                PointsPoolCounter.SetValue(currentPoints + "/" + maxPoints);
                PointsPoolCounter.Refresh();
            }

            if (UnableToGainPointsGO != null)
            {
                // These two objects always take opposite states: with a pool of 10 and 10 points
                // only UnableToGainPointsGO is active, and with no pool only WinPointsGO is.
                UnableToGainPointsGO.SetActive(Data.PointsPoolSize > 0 && (currentPoints >= Data.PointsPoolSize));
            }
            if (WinPointsGO != null)
            {
                WinPointsGO.SetActive(Data.PointsPoolSize <= 0 || currentPoints < Data.PointsPoolSize);

            }

        }
    }

    /// <summary>
    /// Sets new arena data.
    /// </summary>
    /// <param name="newArenaData">New arena data.</param>
    public void SetArenaData(CFPTArenaData newArenaData)
    {
        // Only stores the reference; nothing updates until Refresh runs.
        Data = newArenaData;
    }

}
