/*
 * Shows one character's portrait in one of three states, locked, unlocked or equipped, chosen from
 * the owned-character list and the player's equipped character. LoadControllers resolves the
 * character data from CharacterId, InitControllers then calls Refresh, and Refresh recomputes the
 * state before toggling the state objects, the avatar image and the name. When the portrait is the
 * equipped one, the state check raises the static OnPortraitSelected event with this id and state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICharacterPortraitController : UIController
{
    /// <summary>
    /// Static, so every subscriber hears selections from all portraits; each call carries the
    /// CharacterId and the state at that moment.
    /// </summary>
    public static System.Action<string, CFPTCharacterPortraitState> OnPortraitSelected;

    public string CharacterId;
    public Image CharacterImage;
    public Text CharacterNameText;
    public GameObject LockedStateGameObject;
    public GameObject UnlockedStateGameObject;
    public GameObject EquippedStateGameObject;

    /// <summary>
    /// Stays null when CharacterId is empty at load time; Refresh then leaves the state objects,
    /// image and name untouched.
    /// </summary>
    protected CFPTCharacterData characterData;
    protected CFPTCharacterPortraitState portraitState;

    /*********************************************/
    /****************** INIT *********************/
    /*********************************************/
    protected override void LoadControllers()
    {
        // Load here components that need some references of others components
        // Instanciate components is very rare, in some cases it is required

        if (!string.IsNullOrEmpty(CharacterId))
        {
            // Looked up only in this load step; changing CharacterId afterward does not reload
            // this data by itself.
            characterData = Singleton<CFPTCharacterManagerImpl>.Instance.GetCharacterData(CharacterId);
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        // Initialize here components based on enables mechanic and others
        Refresh();
    }
    /*********************************************/
    /************ END   INIT  END ****************/
    /*********************************************/



    /************************************************/
    /****************** REFRESH *********************/
    /************************************************/
    // This methods should work as a refresh, it is not necessary to refresh all components here
    public override void Refresh()
    {
        base.Refresh();

        // The state is recomputed before the objects are toggled, so the markers reflect current
        // ownership and the current setup rather than the state from an earlier refresh.
        CheckCharacterState();

        if (characterData != null)
        {
            if (LockedStateGameObject != null)
            {
                LockedStateGameObject.SetActive(portraitState == CFPTCharacterPortraitState.Locked);
            }

            if (UnlockedStateGameObject != null)
            {
                UnlockedStateGameObject.SetActive(portraitState == CFPTCharacterPortraitState.Unlocked);
            }

            if (EquippedStateGameObject != null)
            {
                EquippedStateGameObject.SetActive(portraitState == CFPTCharacterPortraitState.Equipped);
            }

            if (CharacterImage != null)
            {
                // The sprite is loaded from Resources by the stored path; if nothing loads, the
                // previous override sprite stays on the image.
                Sprite spr = Resources.Load<Sprite>(characterData.CharacterAvatarResourcesPath);
                if (spr != null) { CharacterImage.overrideSprite = spr; }
            }

            if (CharacterNameText != null)
            {
                if (!string.IsNullOrEmpty(characterData.Name))
                {
                    CharacterNameText.text = characterData.Name;
                }
            }
        }
    }
    /****************** END  REFRESH END ********************/


    protected void CheckCharacterState()
    {
        // The order sets the priority: the state starts as Locked, becomes Unlocked if the id is
        // in the owned list, then becomes Equipped if it matches the player's equipped character,
        // so Equipped wins over both. Without data or with an empty Id, the previous state is
        // kept.
        if (characterData != null)
        {
            if (!string.IsNullOrEmpty(characterData.Id))
            {
                portraitState = CFPTCharacterPortraitState.Locked;

                List<string> ownedCharactersIds = Singleton<CFPTCharacterManagerImpl>.Instance.GetOwnedCharacters();
                if (ownedCharactersIds != null)
                {
                    if (ownedCharactersIds.Count > 0)
                    {
                        if (ownedCharactersIds.Contains(characterData.Id)) { portraitState = CFPTCharacterPortraitState.Unlocked; }
                    }
                }

                if (Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character.Equals(characterData.Id))
                {
                    portraitState = CFPTCharacterPortraitState.Equipped;
                    // Because Refresh runs this check, every refresh of the equipped portrait
                    // raises OnPortraitSelected again, not only an explicit selection.
                    SelectPortrait();
                }
            }
        }
    }

    /// <summary>
    /// Raises OnPortraitSelected with this portrait's id and current state, or does nothing when no
    /// handler is subscribed.
    /// </summary>
    public void SelectPortrait()
    {
        if (OnPortraitSelected != null)
        {
            OnPortraitSelected(CharacterId, portraitState);
        }
    }
}
