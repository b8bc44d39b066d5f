/*
 * Transient popup that shows the mana regeneration multiplier and closes itself after
 * TimeToDissapear seconds. ShowActions records activeSelf before the base call, so showing it
 * again while visible neither rewrites the text nor starts a second close timer.
 */
#region Imports

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#endregion // Imports

public class CFPTUIPartyTimeMessageController : UIPopUpController
{
    #region Members

    public Text MessageText;

    public float ManaRegenAdded = 0.5f;
    public float TimeToDissapear = 3.0f;

    public const string MESSAGE_FORMAT = "Mana Regeneration x{0}";

    #endregion // Members


    #region Methods

    protected override void ShowActions()
    {
        bool wasShowing = gameObject.activeSelf;
        base.ShowActions();

        if (!wasShowing)
        {
            Refresh();
            StartCoroutine(CloseCoroutine());
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        if (MessageText != null)
        {
            // "N1" formats to one decimal place, so 0.5 gives "Mana Regeneration x0.5". The
            // decimal separator follows the current culture.
            MessageText.text = string.Format(MESSAGE_FORMAT, ManaRegenAdded.ToString("N1"));
        }
    }

    protected IEnumerator CloseCoroutine()
    {
        yield return new WaitForSeconds(TimeToDissapear);
        Close();
    }

    #endregion // Methods
}
