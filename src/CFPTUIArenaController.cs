/*
 * Displays one arena: its thumbnail, title, lock state and the info and card panels, all driven by
 * a single CFPTArenaData. ChangeArena only stores the data, and nothing appears until Refresh or
 * InitControllers runs. Refresh asks the arena manager whether the arena can be played, picks
 * widgets from that answer, and then pushes the same data into both child controllers before
 * refreshing them. SelectArena stores the arena id in PlayerPrefs, but only for an arena that can
 * be played.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIArenaController : UIController
{
    /// <summary>
    /// Thumbnail
    /// </summary>
    public Image Thumbnail;

    /// <summary>
    /// Thumbnail Glow
    /// </summary>
    public RawImage ThumbnailGlow;

    /// <summary>
    /// Thumbnail Glow GameObject (for animation).
    /// </summary>
    public GameObject ThumbnailGlowContainer;

    /// <summary>
    /// Arena title
    /// </summary>
    public Text Title;

    /// <summary>
    /// Arena info controller.
    /// </summary>
    public CFPTUIArenaInfoController InfoController;

    /// <summary>
    /// Arena cards controller.
    /// </summary>
    public CFPTUIArenaCardsController ArenaCardsController;

    /// <summary>
    /// GO to activate when arena is locked.
    /// </summary>
    public GameObject LockedBattleButton;

    /// <summary>
    /// Current Arena data.
    /// </summary>
    protected CFPTArenaData CurrentArenaData;

    /// <summary>
    /// Arena Is active?
    /// </summary>
    protected bool ArenaCanBePlayed;

    /// <summary>
    /// Loads UI controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        // Child controllers set in the inspector are kept, and only missing ones are looked up in
        // this GameObject's hierarchy.
        if (InfoController == null)
        {
            InfoController = GameObjecUtils.GetComponentInHierarchy<CFPTUIArenaInfoController>(gameObject);
        }

        if (ArenaCardsController == null)
        {
            ArenaCardsController = GameObjecUtils.GetComponentInHierarchy<CFPTUIArenaCardsController>(gameObject);
        }
    }

    /// <summary>
    /// Inits UI text controllers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        if (InfoController != null)
        {
            // Children are initialised here, and the Refresh at the end of this method then hands
            // them the current arena data.
            InfoController.Init(true);
        }

        // The glow is shown only when its container exists too; without a container the glow
        // object is hidden, even if it is assigned.
        if (ThumbnailGlowContainer != null)
        {
            ThumbnailGlowContainer.gameObject.SetActive(true);
            if (ThumbnailGlow != null)
            {
                ThumbnailGlow.gameObject.SetActive(true);
            }
        }
        else
        {
            if (ThumbnailGlow != null)
            {
                ThumbnailGlow.gameObject.SetActive(false);
            }
        }

        if (ArenaCardsController != null)
        {
            ArenaCardsController.Init(true);
        }

        Refresh();
    }

    /// <summary>
    /// Refresh UI controllers.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        // Until ChangeArena has stored data, Refresh updates nothing beyond the base class.
        if (CurrentArenaData != null)
        {
            // Playability is asked again on every refresh, so the lock state follows the manager
            // without a new ChangeArena call.
            ArenaCanBePlayed = Singleton<CFPTArenaManagerImpl>.Instance.ArenaCanBePlayed(CurrentArenaData.Id);

            if (Thumbnail != null)
            {
                // A playable arena shows its enabled sprite and hides the locked button; a locked
                // arena shows the disabled sprite and the locked button.
                Sprite thumbnail = ArenaCanBePlayed ? CurrentArenaData.GetEnableThumbnailSprite() : CurrentArenaData.GetDisableThumbnailSprite();
                Thumbnail.overrideSprite = thumbnail;
            }
            if (LockedBattleButton != null)
            {
                LockedBattleButton.gameObject.SetActive(!ArenaCanBePlayed);
            }

            if (ThumbnailGlowContainer != null)
            {
                ThumbnailGlowContainer.gameObject.SetActive(true);
                if (ThumbnailGlow != null)
                {
                    ThumbnailGlow.gameObject.SetActive(true);
                }
            }
            else
            {
                if (ThumbnailGlow != null)
                {
                    ThumbnailGlow.gameObject.SetActive(false);
                }
            }

            if (Title != null)
            {
                Title.text = CurrentArenaData.Name;
            }
            if (InfoController != null)
            {
                // Each child gets the data again before its own Refresh, so a changed arena
                // reaches both panels.
                InfoController.SetArenaData(CurrentArenaData);
                InfoController.Refresh();
            }
            if (ArenaCardsController != null)
            {
                ArenaCardsController.SetArenaData(CurrentArenaData);
                ArenaCardsController.Refresh();
            }
        }
    }

    /// <summary>
    /// Selects this arena.
    /// </summary>
    public void SelectArena()
    {
        // Locked arenas are never written to the "selectedArenaId" preference, and a missing arena
        // is ignored in the same way.
        if (CurrentArenaData != null && Singleton<CFPTArenaManagerImpl>.Instance.ArenaCanBePlayed(CurrentArenaData.Id))
        {
            PlayerPrefs.SetString("selectedArenaId", CurrentArenaData.Id);
        }
    }

    /// <summary>
    /// Change Arena with specific id.
    /// </summary>
    /// <param name="arenaId">Arena id.</param>
    public void ChangeArena(string arenaId)
    {
        CFPTArenaData arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);
        // The id is resolved through the arena manager, and the overload below handles a null
        // result.
        ChangeArena(arenaData);
    }

    /// <summary>
    /// Changes this arena controller data.
    /// </summary>
    /// <param name="data">New arena data.</param>
    public void ChangeArena(CFPTArenaData data)
    {
        if (data != null)
        {
            // A null argument leaves the previous arena in place and only logs a warning.
            CurrentArenaData = data;
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to change ui arena controller data. New data is null.");
        }
    }
}
