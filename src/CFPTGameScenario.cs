/*
 * Scene component of a playable scenario. Init looks up its CFPTScenarioData by Id when none is
 * set. SetCharacterParent places a wizard under the pivot for its side and hands it that side's
 * spell and creature pivot lists. Slot 0 of CharactersPivots belongs to Player01 and slot 1 to
 * Player02.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTGameScenario : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }

    public string Id;

    public CFPTScenarioData ScenarioData;

    public List<GameObject> CharactersPivots;

    public List<GameObject> Character1SpellPivots;
    public List<GameObject> Character1CreaturesPivots;

    public List<GameObject> Character2SpellPivots;
    public List<GameObject> Character2CreaturesPivots;

    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            // Data set in the inspector or by the factory is kept; only a null ScenarioData is
            // fetched by Id.
            if (ScenarioData == null)
            {
                ScenarioData = Singleton<CFPTDataManagerImpl>.Instance.GetScenario(Id);
            }

            if (ScenarioData != null)
            {
                ApplyModifiers();
            }
        }
    }

    public void SetCharacterParent(CFPTGameCharacter character, PlayerControllerId playerId)
    {
        if (character != null && CharactersPivots != null && CharactersPivots.Count > 0)
        {
            // Player02 reads CharactersPivots[1], so the list needs at least two entries for the
            // second player; with only one entry that index throws.
            if (playerId == PlayerControllerId.Player01 && CharactersPivots[0] != null)
            {
                character.transform.SetParent(CharactersPivots[0].transform);

                // An empty or null pivot list leaves the character's own pivots as they were
                // instead of clearing them.
                if (Character1SpellPivots != null && Character1SpellPivots.Count > 0)
                {
                    character.SpellPivots = Character1SpellPivots;
                }

                if (Character1CreaturesPivots != null && Character1CreaturesPivots.Count > 0)
                {
                    character.CreaturePivots = Character1CreaturesPivots;
                }
            }
            else if (playerId == PlayerControllerId.Player02 && CharactersPivots[1] != null)
            {
                character.transform.SetParent(CharactersPivots[1].transform);

                if (Character2SpellPivots != null && Character2SpellPivots.Count > 0)
                {
                    character.SpellPivots = Character2SpellPivots;
                }

                if (Character2CreaturesPivots != null && Character2CreaturesPivots.Count > 0)
                {
                    character.CreaturePivots = Character2CreaturesPivots;
                }
            }

            // This reset runs whenever the list is non-empty, even when no branch reparented the
            // character (a null pivot slot or another id). The character then sits at zero under
            // its old parent.
            character.transform.localPosition = Vector3.zero;
            character.transform.localRotation = Quaternion.identity;
        }
    }
    
    public void ApplyModifiers()
    {
    }
}
