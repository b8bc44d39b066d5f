/// <summary>
/// UI controller bound to a player controller. Init stores the player controller before running the
/// base Init, and InitPlayerBaseController forwards both to a child UI controller, skipping a null
/// child.
/// </summary>
public class UIPlayerBaseController<T, K> : UIController where T : PlayerController<K> where K : PlayerData
{
    public T PlayerController;

    public virtual void Init(T playerController, bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            PlayerController = playerController;
            Init(forceInit);
        }
    }

    protected virtual void InitPlayerBaseController(UIPlayerBaseController<T, K> playerBaseController, T playerController, bool forceInit = false)
    {
        if (playerBaseController != null)
            playerBaseController.Init(playerController, forceInit);
    }
}
