/*
 * Pop-up base that shows, hides or closes its GameObject and reports each change through static
 * events shared by all pop-ups, passing the instance. Show, Hide and Close each set IsShowed, run
 * an overridable action, then notify, so subscribers see the new state. Pressing Escape closes the
 * pop-up when ListenBackButtonActions is set.
 */
using System;
using UnityEngine;

public class UIPopUpController : UIController
{
    public static event Action<UIPopUpController> OnShowed;
    public static event Action<UIPopUpController> OnHidden;
    public static event Action<UIPopUpController> OnClosed;

    public bool IsShowed { get; protected set; }
    public bool ListenBackButtonActions = true;

    /// <summary>
    /// Update runs only while the GameObject is active, so a hidden or closed pop-up stops
    /// listening for Escape.
    /// </summary>
    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonActions();
        }
    }

    public virtual void Show()
    {
        IsShowed = true;

        ShowActions();

        NotifyOnShowed();
    }

    public virtual void Hide()
    {
        IsShowed = false;

        HideActions();

        NotifyOnHidden();
    }

    public virtual void Close()
    {
        IsShowed = false;

        CloseActions();

        NotifyOnClosed();
    }

    protected virtual void ShowActions()
    {
        gameObject.SetActive(true);
    }

    protected virtual void HideActions()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Close deactivates just like Hide; the two differ only in which event is raised.
    /// </summary>
    protected virtual void CloseActions()
    {
        gameObject.SetActive(false);
    }

    protected virtual void BackButtonActions()
    {
        if (ListenBackButtonActions)
            Close();
    }

    public void PlayCloseSound()
    {
        Singleton<CFPTSoundManagerImpl>.Instance.PlayCloseSound();
    }

    public void PlayContinueSound()
    {
        Singleton<CFPTSoundManagerImpl>.Instance.PlayContinueSound();
    }

    protected virtual void NotifyOnShowed()
    {
        if (OnShowed != null)
            OnShowed(this);
    }

    protected virtual void NotifyOnHidden()
    {
        if (OnHidden != null)
            OnHidden(this);
    }

    protected virtual void NotifyOnClosed()
    {
        if (OnClosed != null)
            OnClosed(this);
    }
}
