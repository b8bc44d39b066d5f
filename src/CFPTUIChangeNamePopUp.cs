using UnityEngine;
using UnityEngine.UI;

public class CFPTUIChangeNamePopUp : UIPopUpController
{
    public InputField TextName;

    /**************** Good practice for Open/Show animation events are override the method ShowActions() ****************/
    protected override void ShowActions()
    {        
        // The base show actions run first, and initialization happens after them.
        base.ShowActions();

        // Always it is better to put Init elements after Show animation, It does not matter with Hide, close animation events
        Init();
        // Refresh reloads the field with the saved nickname each time the pop-up opens, so edits
        // that were never accepted are discarded.
        Refresh();
    }

    /**************** Methods for each view ****************/
    public override void Refresh()
    {         
        base.Refresh();

        if(TextName != null)
        {
            TextName.text = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Nickname;
        }
    }

    /**************** Custom methods ****************/
    public void Accept()
    {
        // An empty name is ignored and the pop-up stays open. Only a non-empty name is saved and
        // closes it.
        if(!string.IsNullOrEmpty(TextName.text))
        {
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Nickname = TextName.text;
            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
            Close();
        }
    }
}
