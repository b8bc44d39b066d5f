/*
 * Player header showing level, experience, coins, nickname, honor points and avatar from one
 * player data object. By default that is the player manager's current player. The manager's
 * data-changed event replaces the data with the event's payload and redraws.
 */
#region Imports

using UnityEngine;
using UnityEngine.UI;

#endregion // Imports

public class CFPTUIPlayerInfoController : UIController
{
    #region Members

    public Text LevelText;
    public Text ExperienceText;
    public Text SoftCoinsText;
    public Text HardCoinsText;
    public Text PlayerNicknameText;
    public Text PlayerGuildNameText;
    public Text PlayerHonorText;

    public Image PlayerAvatarImage;

    public Image ExperienceBar;

    protected CFPTPlayerData PlayerData;

    #endregion // Members


    #region Methods

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerManagerImpl.OnPlayerDataChanged += CFPTPlayerManagerImpl_OnPlayerDataChanged;
    }

    protected override void UnBindEvents()
    {
        CFPTPlayerManagerImpl.OnPlayerDataChanged -= CFPTPlayerManagerImpl_OnPlayerDataChanged;
        base.UnBindEvents();
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();

        // Only fills in when empty, so data passed to SetPlayerData before loading is kept.
        if (PlayerData == null)
        {
            PlayerData = Singleton<CFPTPlayerManagerImpl>.Instance.Player;
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        if (PlayerData != null)
        {
            if (LevelText != null)
            {
                // Level is stored from zero, so Level 0 is shown as "1".
                LevelText.text = (PlayerData.Level + 1).ToString();
            }

            if (ExperienceText != null)
            {
                // The next-level threshold comes from the player manager, not from PlayerData.
                // Experience is floored before use, so 37.8 of 100 shows "37/100" and fills the
                // bar to 0.37. A threshold of 0 or less shows "MAX" with a full bar.
                float maxLevelExperience = Singleton<CFPTPlayerManagerImpl>.Instance.GetExperienceToNextCurrentPlayerLevel();
                float experience = Mathf.FloorToInt(PlayerData.Experience);
                ExperienceText.text = maxLevelExperience > 0 ? experience.ToString() + "/" + maxLevelExperience : "MAX";

                if (ExperienceBar != null)
                {
                    ExperienceBar.fillAmount = maxLevelExperience > 0 ? experience / maxLevelExperience : 1f;
                }
            }

            if (SoftCoinsText != null && PlayerData.Economy != null)
            {
                SoftCoinsText.text = PlayerData.Economy.SoftCoins.ToString();
            }

            if (HardCoinsText != null && PlayerData.Economy != null)
            {
                HardCoinsText.text = PlayerData.Economy.HardCoins.ToString();
            }

            if (PlayerNicknameText != null)
            {
                PlayerNicknameText.text = PlayerData.Nickname;
            }

            if (PlayerGuildNameText != null)
            {
                // The guild name is always blanked.
                PlayerGuildNameText.text = string.Empty;
            }

            if (PlayerHonorText != null)
            {
                PlayerHonorText.text = PlayerData.Points.ToString();
            }

            if (PlayerAvatarImage != null && PlayerData.Setup != null)
            {
                // The character manager is initialized without forcing before the lookup. If the
                // avatar fails to load, the previous override sprite stays.
                Singleton<CFPTCharacterManagerImpl>.Instance.Init(false);

                CFPTCharacterData characterData = Singleton<CFPTCharacterManagerImpl>.Instance.GetCharacterData(PlayerData.Setup.Character);
                if (characterData != null)
                {
                    Sprite avatarSprite = Resources.Load<Sprite>(characterData.CharacterAvatarResourcesPath);
                    if (avatarSprite != null)
                    {
                        PlayerAvatarImage.overrideSprite = avatarSprite;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only stores the data. The caller must call Refresh to redraw.
    /// </summary>
    public void SetPlayerData(CFPTPlayerData playerData)
    {
        PlayerData = playerData;
    }

    protected void CFPTPlayerManagerImpl_OnPlayerDataChanged(CFPTPlayerData playerData)
    {
        SetPlayerData(playerData);
        Refresh();
    }

    #endregion // Methods
}
