/*
 * Lists character portraits in one of two modes. When the Characters list holds pre-placed
 * portraits, they are initialized and refreshed in place; otherwise portraits are instantiated
 * from a prefab for the owned characters, followed by the not-owned ones. The mode test,
 * Characters being non-null and non-empty, is repeated in InitControllers, Refresh and the equip
 * handler, so all three treat the same portraits. BindEvents subscribes to the character-equipped
 * event so the list updates its markers after an equip, and UnBindEvents removes that
 * subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICharacterPortraitListController : UIController
{  
    public Transform CharacterPortraitContent;
    /// <summary>
    /// Used only in the instantiation mode; if it or CharacterPortraitContent is missing, FillList
    /// logs an error and creates nothing.
    /// </summary>
    public CFPTUICharacterPortraitController CharacterPortraitPrefab;
    // This list need to be instanciate inside unity workspace
    public List<CFPTUICharacterPortraitController> Characters;

    /// <summary>
    /// Filled by FillList; it stays null in the pre-placed mode, where Refresh walks Characters
    /// instead.
    /// </summary>
    protected List<CFPTUICharacterPortraitController> portraitsInstaciated;
    protected List<string> OwnedCharacters;
    protected List<string> NotOwnedCharacters;

    /*********************************************/
    /***************** BIND EVENTS ***************/
    /*********************************************/
    protected override void BindEvents()
    {
        CFPTUICharacterSelectionInfoController.OnCharacterEquipped += HandheldOnCharacterEquipped;
    }

    /// <summary>
    /// Removes the same handler that BindEvents added, so the static event no longer holds this
    /// controller's handler after unbinding.
    /// </summary>
    protected override void UnBindEvents()
    {
        CFPTUICharacterSelectionInfoController.OnCharacterEquipped -= HandheldOnCharacterEquipped;
    }
    /***************** END BIND EVENTS END ****************/


    /*********************************************/
    /****************** INIT *********************/
    /*********************************************/
    protected override void InitControllers()
    {
        base.InitControllers();

        if (Characters != null && Characters.Count > 0)
        {
            InitializePortraitList();
        }
        else
        {
            // Owned and not-owned ids are fetched here, before FillList, because FillList reads
            // only these fields.
            OwnedCharacters = Singleton<CFPTCharacterManagerImpl>.Instance.GetOwnedCharacters();
            NotOwnedCharacters = Singleton<CFPTCharacterManagerImpl>.Instance.GetNotOwnedCharacters();

            FillList();
        }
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

        // The portraits in Characters are refreshed, or else the instantiated ones.
        if (Characters != null && Characters.Count > 0)
        {
            foreach(CFPTUICharacterPortraitController character in Characters)
            {
                if (character != null)
                {
                    character.Refresh();
                }
            }
        }
        else if (portraitsInstaciated != null)
        {
            foreach (CFPTUICharacterPortraitController character in portraitsInstaciated)
            {
                if (character != null)
                {
                    character.Refresh();
                }
            }
        }
    }
    /****************** END  REFRESH END ********************/
    
    public void FillList()
    {
        if (CharacterPortraitContent != null && CharacterPortraitPrefab != null)
        {
            portraitsInstaciated = new List<CFPTUICharacterPortraitController>();
            if (OwnedCharacters != null)
            {
                if (OwnedCharacters.Count > 0)
                {
                    // Owned characters are instantiated first, so they come before not-owned ones
                    // under the content transform; empty ids are skipped.
                    foreach(string character in OwnedCharacters)
                    {
                        if (!string.IsNullOrEmpty(character))
                        {
                            // Instanciante a member
                            CFPTUICharacterPortraitController newMember = Instantiate(CharacterPortraitPrefab, CharacterPortraitContent);
                            // CharacterId must be set before the portrait loads its data, because
                            // the portrait's LoadControllers reads this id to find its character
                            // data.
                            newMember.CharacterId = character;
                            newMember.Init();

                            // Keep instances references
                            portraitsInstaciated.Add(newMember);
                        }
                    }
                }
            }

            if (NotOwnedCharacters != null)
            {
                if (NotOwnedCharacters.Count > 0)
                {
                    foreach (string character in NotOwnedCharacters)
                    {
                        if (!string.IsNullOrEmpty(character))
                        {
                            // Instanciante a member
                            CFPTUICharacterPortraitController newMember = Instantiate(CharacterPortraitPrefab, CharacterPortraitContent);
                            newMember.CharacterId = character;
                            newMember.Init();

                            // Keep instances references
                            portraitsInstaciated.Add(newMember);
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("[CFPTUICharacterSelectionPopUpController] Dear Developer CharacterPortraitContent or CharacterPortraitPrefab is null");
        }
    }

    /// <summary>
    /// Virtual, so a subclass can change how pre-placed portraits start; here Init(true) is called
    /// on each non-null entry, and null slots in the list are ignored.
    /// </summary>
    protected virtual void InitializePortraitList()
    {
        foreach (CFPTUICharacterPortraitController character in Characters)
        {
            if (character != null) { character.Init(true); }
        }
    }

    /// <summary>
    /// After a character is equipped, the pre-placed portraits are initialized again, or else the
    /// instantiated ones refreshed, so that their markers match the new setup.
    /// </summary>
    protected void HandheldOnCharacterEquipped()
    {
        if (Characters != null && Characters.Count > 0)
        {
            InitializePortraitList();
        }
        else
        {
            Refresh();
        }
    }
}
