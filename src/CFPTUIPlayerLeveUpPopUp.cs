/*
 * Level-up popup that forces a re-init on every show. That re-init refreshes the current player's
 * character avatar and the base health of the previous and the new level, all read from the
 * manager singletons.
 */
#region Imports

using UnityEngine;
using UnityEngine.UI;

#endregion // Imports


public class CFPTUIPlayerLeveUpPopUp : UIPopUpController
{
    #region Members

    public Image CharacterImage;
    public Text OldHealthText;
    public Text NewHealthText;

    #endregion // Members


    #region Methods

    protected override void ShowActions()
    {
        base.ShowActions();

        Init(true);
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        if (Singleton<CFPTPlayerManagerImpl>.Instance.Player != null)
        {
            // The avatar changes only when both the character id and its avatar resource path are
            // non-empty and the sprite loads.
            if (CharacterImage != null && Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup != null && !string.IsNullOrEmpty(Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character))
            {
                CFPTCharacterData characterData = Singleton<CFPTCharacterManagerImpl>.Instance.GetCharacterData(Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character);

                if(characterData != null && !string.IsNullOrEmpty( characterData.CharacterAvatarResourcesPath) )
                {
                    Sprite characterSprite = Resources.Load<Sprite>( characterData.CharacterAvatarResourcesPath );
                    if( characterSprite != null )
                    {
                        CharacterImage.overrideSprite = characterSprite;
                    }
                }
            }

            if (OldHealthText != null && NewHealthText != null)
            {
                // Compares Level - 1 with Level, so a player now at level 4 sees level 3's base
                // health as old and level 4's as new. When a lookup returns null, that text keeps
                // its previous value.
                CFPTPlayerLevelData oldLevelData = Singleton<CFPTDataManagerImpl>.Instance.GetPlayerLevel(Singleton<CFPTPlayerManagerImpl>.Instance.Player.Level - 1);
                CFPTPlayerLevelData newLevelData = Singleton<CFPTDataManagerImpl>.Instance.GetPlayerLevel(Singleton<CFPTPlayerManagerImpl>.Instance.Player.Level);

                if (oldLevelData != null)
                {
                    OldHealthText.text = oldLevelData.BaseHealth.ToString();
                }

                if(newLevelData != null)
                {
                    NewHealthText.text = newLevelData.BaseHealth.ToString();
                }
            }
        }
    }

    #endregion // Methods
}
