/*
 * Base for UI pieces bound to a single player. Init stores the player and runs the normal Init
 * only on first initialization or when forced, so a later non-forced call keeps the first player.
 */
#region Imports

using UnityEngine;

#endregion // Imports

public class CFPTUIPlayerBaseController : UIController
{
    #region Members

    public CFPTPlayerController PlayerController;

    #endregion // Members


    #region Methods

    public virtual void Init( CFPTPlayerController playerController, bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            PlayerController = playerController;
            Init(forceInit);
        }
    }

    #endregion // Methods
}
