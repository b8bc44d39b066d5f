/*
 * Holds one mutable snapshot of match details for analytics, nested in the manager class: mission
 * and match identifiers, both players' characters, health, mana and status, the spell cards in
 * hand, and reward data. Its constructor gives every field a default, so no string or reward field
 * is null in a fresh instance.
 */
using UnityEngine;

public partial class CFPTAnalyticsManagerImpl : Manager
{
    #region DATA TYPES
    public class CFPTAnalyticsGameState
    {
        public string matchID;
        public bool isTutorial;
        public string missionID;
        public string missionName;
        public int missionDuration;
        public int missionDurationMax;
        public string missionType;
        public string characterID;
        public string characterP1;
        public string characterP2;
        public int timesPlayed;
        public string terminationReason;
        public CFPTRewardData rewardData;

        public int healthP1;
        public int healthP2;
        public int manaP1;
        public int manaP2;
        public bool masterUser;

        public string nextSpell;

        /// <summary>
        /// The four hand slots are separate fields rather than an array, so each slot is read and
        /// written by name.
        /// </summary>
        public string spellOnHand1;
        public string spellOnHand2;
        public string spellOnHand3;
        public string spellOnHand4;

        public string spellP2;
        public string statusP1;
        public string statusP2;

        /// <summary>
        /// Identifier, mission, spell and status strings start as "N/A", while the character fields
        /// and terminationReason start as empty strings. Code that checks for "not yet set" must
        /// test the placeholder that matches the field.
        /// </summary>
        public CFPTAnalyticsGameState()
        {

            matchID = "N/A";
            missionID = "N/A";
            missionName = "N/A";
            missionDuration = 0;
            missionDurationMax = 0;
            missionType = "N/A";
            characterID = string.Empty;
            characterP1 = string.Empty;
            characterP2 = string.Empty;
            timesPlayed = 0;
            isTutorial = false;
            terminationReason = string.Empty;
            // Each state object gets its own reward data instance, so a fresh state never shares
            // or lacks one.
            rewardData = new CFPTRewardData();

            healthP1 = 0;
            healthP2 = 0;
            manaP1 = 0;
            manaP2 = 0;
            masterUser = false;

            nextSpell = "N/A";

            spellOnHand1 = "N/A";
            spellOnHand2 = "N/A";
            spellOnHand3 = "N/A";
            spellOnHand4 = "N/A";

            spellP2 = "N/A";
            statusP1 = "N/A";
            statusP2 = "N/A";

        }
    }
    #endregion
}
