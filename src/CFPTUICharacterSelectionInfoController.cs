/*
 * Shows the name, biography and purchase or equip options for one character, chosen by a portrait
 * selection event or defaulting to the player's equipped character. InitControllers starts the
 * turn table and picks the default id. Refresh then recomputes the portrait state through
 * CheckCharacterState before it shows or hides the buttons. PurchaseCharacter passes the
 * character's store item to the store manager. EquipCharacter writes the id into the player's
 * setup, saves, hides the equip button and raises OnCharacterEquipped. Portrait selections reach
 * this controller only between BindEvents and UnBindEvents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// C F P T U I character selection info controller.
/// </summary>
public class CFPTUICharacterSelectionInfoController : UIController
{
    #region Event Handlers
    /// <summary>
    /// Raises the on character equipped event.
    /// </summary>
    public static event Action OnCharacterEquipped;
    #endregion

    #region Protected Properties
    /// <summary>
    /// The selected character identifier.
    /// </summary>
    protected string SelectedCharacterId;

    /// <summary>
    /// The state of the portrait.
    /// </summary>
    protected CFPTCharacterPortraitState CharacterPortraitState;
    #endregion

    #region Public Properties
    /// <summary>
    /// The turn table controller.
    /// </summary>
    public CFPTUICharacterTurnTableController TurnTableController;

    /// <summary>
    /// The character name text.
    /// </summary>
    public UnityEngine.UI.Text CharacterName;

    /// <summary>
    /// The character bio text.
    /// </summary>
    public UnityEngine.UI.Text CharacterBio;

    /// <summary>
    /// The purchase button.
    /// </summary>
    public CFPTUIStaticCounterController PurchaseButton;

    /// <summary>
    /// The equip button.
    /// </summary>
    public GameObject EquipButton;
    #endregion

    #region MonoBehaviour
    #endregion

    #region UIController

    /// <summary>
    /// Binds the events.
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();
        // The static event holds a delegate to this instance, so UnBindEvents must remove exactly
        // this handler.
        CFPTUICharacterPortraitController.OnPortraitSelected += HandheldOnProtraitSelected;
    }

    /// <summary>
    /// Uns the bind events.
    /// </summary>
    protected override void UnBindEvents()
    {
        CFPTUICharacterPortraitController.OnPortraitSelected -= HandheldOnProtraitSelected;
        base.UnBindEvents();
    }

    /// <summary>
    /// Inits the subcontrollers.
    /// </summary>

    protected override void InitControllers()
    {
        base.InitControllers();

        if (TurnTableController != null)
        {
            TurnTableController.Init(true);
        }

        // The equipped character is used only when no id is set yet, so a portrait chosen before
        // initialisation is kept.
        if (string.IsNullOrEmpty(SelectedCharacterId))
        {
            SelectedCharacterId = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character;
        }

        Refresh();
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        // The state is recomputed first because the visibility of both buttons below depends on
        // CharacterPortraitState.
        CheckCharacterState();

        if (!string.IsNullOrEmpty(SelectedCharacterId))
        {
            CFPTCharacterData characterData = Singleton<CFPTCharacterManagerImpl>.Instance.GetCharacterData(SelectedCharacterId);
            if (characterData != null)
            {
                if (CharacterName != null)
                {
                    CharacterName.text = characterData.Name;
                }

                if (CharacterBio != null)
                {
                    CharacterBio.text = characterData.Biography;
                }

                // With no store item, the purchase button is still shown or hidden by state, but
                // its currency type and price keep their previous values.
                CFPTStoreItemData storeItem = Singleton<CFPTStoreManagerImpl>.Instance.GetStoreItemData(SelectedCharacterId);
                if (PurchaseButton != null)
                {
                    // Purchase shows only for Locked and equip only for Unlocked, so an Equipped
                    // character shows neither button.
                    PurchaseButton.gameObject.SetActive(CharacterPortraitState == CFPTCharacterPortraitState.Locked);
                    if (storeItem != null)
                    {
                        // A hard-coin item shows the Hard counter; any other value shows Soft.
                        PurchaseButton.SetType(storeItem.PurchasedByHardCoins == true ? CFPTUICounterType.Hard : CFPTUICounterType.Soft);
                        PurchaseButton.SetValue(storeItem.Cost.ToString());
                        PurchaseButton.Refresh();
                    }
                }

                if (EquipButton != null)
                {
                    EquipButton.SetActive(CharacterPortraitState == CFPTCharacterPortraitState.Unlocked);
                }

            }
        }
    }

    #endregion

    #region Protected
    /// <summary>
    /// Checks the state of the character.
    /// </summary>
    protected void CheckCharacterState()
    {
        // This method never sets Locked, so when the id is neither owned nor equipped, the state
        // received with the portrait selection, or left from an earlier id, stays as it is.
        if (!string.IsNullOrEmpty(SelectedCharacterId))
        {
            List<string> ownedCharacters = Singleton<CFPTCharacterManagerImpl>.Instance.GetOwnedCharacters();
            if (ownedCharacters != null && ownedCharacters.Count > 0)
            {
                if (ownedCharacters.Contains(SelectedCharacterId))
                {
                    CharacterPortraitState = CFPTCharacterPortraitState.Unlocked;
                }
            }

            // The equipped check runs after the owned check, so Equipped takes precedence: an
            // owned and equipped id ends as Equipped, not Unlocked.
            if (Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character.Equals(SelectedCharacterId))
            {
                CharacterPortraitState = CFPTCharacterPortraitState.Equipped;
            }
        }
    }
    #endregion

    #region Public
    /// <summary>
    /// Purchases the character.
    /// </summary>
    public void PurchaseCharacter()
    {
        if (!string.IsNullOrEmpty(SelectedCharacterId))
        {
            CFPTStoreItemData storeItemData = Singleton<CFPTStoreManagerImpl>.Instance.GetStoreItemData(SelectedCharacterId);
            if (storeItemData != null)
            {
                // The result of TryPurchaseItem is not read here, so the buttons change only when
                // something calls Refresh afterwards.
                Singleton<CFPTStoreManagerImpl>.Instance.TryPurchaseItem(storeItemData);
            }
            else
            {
                UnityEngine.Debug.LogError("StoreItemData with ID " + SelectedCharacterId + " is NULL");
            }
        }
    }

    /// <summary>
    /// Equips the character.
    /// </summary>
    public void EquipCharacter()
    {
        if (!string.IsNullOrEmpty(SelectedCharacterId))
        {
            // Analytics receive the old and new ids before the setup is overwritten, while the
            // previous character is still readable.
            Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackCharacterChanged(
                Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character,
                SelectedCharacterId);
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character = SelectedCharacterId;
            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();

            if (EquipButton != null)
            {
                // Only the button is hidden; CharacterPortraitState stays Unlocked until the next
                // Refresh recomputes it as Equipped.
                EquipButton.SetActive(false);
            }

            if (OnCharacterEquipped != null)
            {
                OnCharacterEquipped();
            }
        }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Handhelds the on protrait selected.
    /// </summary>
    /// <param name="characterId">Character identifier.</param>
    /// <param name="portraitState">Portrait state.</param>
    protected void HandheldOnProtraitSelected(string characterId, CFPTCharacterPortraitState portraitState)
    {
        // Selecting the same id again is ignored, with no state overwrite and no refresh. The two
        // branches do the same work; the first one is needed because Equals cannot be called on a
        // null id.
        if (string.IsNullOrEmpty(SelectedCharacterId))
        {
            SelectedCharacterId = characterId;
            this.CharacterPortraitState = portraitState;
            Refresh();
        }
        else if (!SelectedCharacterId.Equals(characterId))
        {
            SelectedCharacterId = characterId;
            this.CharacterPortraitState = portraitState;
            Refresh();
        }
    }
    #endregion
}
