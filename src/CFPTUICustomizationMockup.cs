/*
 * Mockup pop-up with three optional sub-pop-ups; each Show method opens its assigned pop-up and
 * does nothing when that field is unassigned.
 */
using UnityEngine;

public class CFPTUICustomizationMockup : CFPTUIMockup
{
    public UIPopUpController CardBuilder;
    public UIPopUpController CharacterSelection;
    public UIPopUpController SkillSelection;

    public virtual void ShowCardBuilder()
    {
        if (CardBuilder != null)
        {
            CardBuilder.Show();
        }
    }

    public virtual void ShowCharacterSelection()
    {
        if (CharacterSelection != null)
        {
            CharacterSelection.Show();
        }
    }

    public virtual void ShowSkillSelection()
    {
        if (SkillSelection != null)
        {
            SkillSelection.Show();
        }
    }
}
