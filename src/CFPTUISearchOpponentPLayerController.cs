/*
 * Fills the opponent slot during matchmaking. While searching, Update shows a random character
 * every TimeToChangeCharacter seconds, drawn from all characters except the local player's. The
 * search ends when a joined Photon player's data is resolved, or when AIConnected picks a random
 * name and character for an AI opponent. Both paths stop the cycling and redraw with the chosen
 * name. Refresh draws only when a character is set, and shows placeholder text until a name is
 * known.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUISearchOpponentPlayerController : UIController
{
    #region PUBLIC_VARIABLES

    public Text NameText;
    public Image CharacterThumbnailImage;
    public float TimeToChangeCharacter = 0.5f;

    #endregion

    #region PROTECTED_VARIABLES

    /// <summary>
    /// Shown in NameText for as long as playerName is empty.
    /// </summary>
    protected const string SEARCHING_OPPONENT_TEXT = "Searching Oponent...";
    protected float timeCounter;
    protected bool OpponentFound;
    protected List<CFPTCharacterData> charactersData;
    protected CFPTCharacterData currentCharacterData;
    protected string playerName;
    /// <summary>
    /// The cycling in Update runs only while this is true and OpponentFound is false. AIConnected
    /// and the join handler each flip both.
    /// </summary>
    protected bool isSearchingOpponent = true;

    #endregion

    #region PROTECTED_METHODS

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerController.OnPlayerJoined += HandheldOnPlayerJoined;
    }

    protected override void UnBindEvents()
    {
        base.UnBindEvents();
        CFPTPlayerController.OnPlayerJoined -= HandheldOnPlayerJoined;
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();
        //RANDOM USER CHARACTERS
        List<CFPTCharacterData> charsData = Singleton<CFPTDataManagerImpl>.Instance.GetCharacters();
        if (charsData != null && charsData.Count > 0)
        {
            // A new list is filled so the removal below changes only this copy and not the list
            // returned by GetCharacters.
            charactersData = new List<CFPTCharacterData>();
            charactersData.AddRange(charsData);
        }
        if (charactersData != null && charactersData.Count > 0)
        {
            //REMOVE CURRENT USER CHARACTER
            string curCharId = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character;
            CFPTCharacterData curCharacterData = Singleton<CFPTDataManagerImpl>.Instance.GetCharacter(curCharId);
            // Leaves out the local player's own character, so the cycling never shows it as the
            // opponent.
            if(curCharacterData != null && charactersData.Contains(curCharacterData))
            {
                charactersData.Remove(curCharacterData);
            }
            // The integer Random.Range excludes its upper bound. For example, with 4 characters
            // the index is 0 to 3.
            currentCharacterData = charactersData[Random.Range(0,charactersData.Count)];
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        // Clearing the name makes Refresh show the placeholder text until an opponent is known.
        playerName = string.Empty;
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        if (currentCharacterData != null)
        {
            Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("UiMultiplayerSearching", gameObject);

            if (CharacterThumbnailImage != null)
            {
                // Loaded from Resources at the character's avatar path on every refresh. If
                // nothing loads, the previous sprite stays.
                Sprite thumbnail = Resources.Load<Sprite>(currentCharacterData.CharacterAvatarResourcesPath);
                if (thumbnail != null)
                {
                    CharacterThumbnailImage.overrideSprite = thumbnail;
                }
            }

            if (NameText != null)
            {
                NameText.text = !string.IsNullOrEmpty(playerName) ? playerName : SEARCHING_OPPONENT_TEXT;
            }
        }
    }

    protected void Update()
    {
        //CHANGE CHARACTER TO PRESENT OPPONENT
        if (isSearchingOpponent && !OpponentFound)
        {
            // Example: with 0.5, the shown character changes about twice per second. The list used
            // here must have been filled by LoadControllers.
            if (timeCounter < TimeToChangeCharacter)
            {
                timeCounter += Time.deltaTime;
            }
            else
            {
                currentCharacterData = charactersData[Random.Range(0, charactersData.Count)];
                Refresh();
                timeCounter = 0f;
            }
        }
    }

    public void AIConnected()
    {
        // The data manager is initialised before a random name is drawn from it.
        Singleton<CFPTDataManagerImpl>.Instance.Init(false);
        string randomName = Singleton<CFPTDataManagerImpl>.Instance.GetRandomPlayerName();
        string randomCharacter = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetRandomCharacter();

        isSearchingOpponent = false;
        OpponentFound = true;
        playerName = randomName;
        currentCharacterData = Singleton<CFPTCharacterManagerImpl>.Instance.GetCharacterData(randomCharacter);
        // The game mode is given the same name and character shown here, so the AI opponent
        // matches the display.
        Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.SetNewAIPlayerData(playerName, randomCharacter);
        Refresh();
    }

    protected void HandheldOnPlayerJoined(CFPTPlayerController player)
    {
        CFPTPlayerData opponentData = null;
        CFPTNetworkPlayerController networkController = player.GetComponent<CFPTNetworkPlayerController>();
        if (networkController != null)
        {
            //IF IS MASTER CLIENT
            if (PhotonNetwork.isMasterClient || networkController.photonView.isMine)
            {
                //RESOLVE ANOTHER PLAYER DATA
                if (PhotonNetwork.otherPlayers != null && PhotonNetwork.otherPlayers.Length > 0)
                {
                    opponentData = player.GetPlayerDataFromPhotonPlayer(PhotonNetwork.otherPlayers[0]);
                    if (opponentData != null)
                    {
                        isSearchingOpponent = false;
                        OpponentFound = true;
                        string character = opponentData.Setup.Character;
                        // Falls back to "Assassins" when the opponent has no character set.
                        currentCharacterData = Singleton<CFPTCharacterManagerImpl>.Instance.GetCharacterData(!string.IsNullOrEmpty(character) ? character : "Assassins");
                        playerName = opponentData.Nickname;
                        Refresh();
                    }
                }
            }
        }
    }

    #endregion
}
