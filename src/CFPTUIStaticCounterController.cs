/*
 * Shows one counter as an icon picked by its type plus a text value. SetType and SetValue only
 * store their arguments; nothing on screen changes until Refresh copies them to the image and the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIStaticCounterController : UIController
{
    #region Variables
    public Image CounterImage;

    public Text CounterText;

    public CFPTUICounterType CounterType;

    public Sprite[] Sprites;

    protected string CounterValue;
    #endregion

    #region Methods

    public override void Refresh()
    {
        base.Refresh();

        if (CounterImage != null)
        {
            Sprite counterSprite = GetCounterSprite();

            CounterImage.overrideSprite = counterSprite;
        }

        if (CounterText != null)
        {
            CounterText.text = CounterValue;
        }
    }

    public void SetType(CFPTUICounterType newType)
    {
        CounterType = newType;
    }

    public void SetValue(string counterValue)
    {
        CounterValue = counterValue;
    }
    #region Sprites

    /// <summary>
    /// Uses the enum's integer value as an index into Sprites, e.g. a type with value 2 needs at
    /// least three sprites; otherwise it returns null, which leaves the Image on its own sprite.
    /// </summary>
    protected Sprite GetCounterSprite()
    {
        Sprite counterSprite = null;

        if (Sprites != null &&
            Sprites.Length > (int)CounterType)
        {
            counterSprite = this.Sprites[(int)CounterType];
        }

        return counterSprite;
    }
    #endregion

    #endregion
}
