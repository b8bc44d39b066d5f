/*
 * Logs at Start whether the data manager returns character data for the id "test", printing its id
 * and resource path, or null.
 */
using UnityEngine;

public class CFPTDataTest : MonoBehaviour
{
    void Start() {
        TestCharacters();
    }

    protected void TestCharacters() {
        CFPTCharacterData character = Singleton<CFPTDataManagerImpl>.Instance.GetCharacter("test");

        if (character != null) {
            Debug.Log("[CFPTDataTests] Character Data: " + character.Id + " -- " + character.GameCharacterResourcePath);
        }
        else {
            Debug.Log("[CFPTDataTests] Character Data: null");
        }
    }
}
