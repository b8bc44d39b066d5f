using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// C F P T U I character turn table controller.
/// </summary>
public class CFPTUICharacterTurnTableController : Controller
{
    #region Protected Properties
    /// <summary>
    /// The current character.
    /// </summary>
    protected CFPTGameCharacter CurrentCharacter;
    #endregion

    #region Public Properties
    /// <summary>
    /// The render image.
    /// </summary>
    public RawImage RenderImage;

    /// <summary>
    /// The loading spinner.
    /// </summary>
    public Image LoadingSpinner;

    /// <summary>
    /// The character container.
    /// </summary>
    public GameObject CharacterContainer;

    public GameObject RenderCamera;


    /// <summary>
    /// Gets a value indicating whether this instance is changing character.
    /// </summary>
    /// <value><c>true</c> if this instance is changing character; otherwise, <c>false</c>.</value>
    public bool IsChangingCharacter { get; protected set; }
    #endregion
    #region MonoBehaviour
    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        // Enabling always reloads the equipped character and turns the render camera back on;
        // disabling turns it off to stop rendering while hidden.
        Init(true);
        CFPTUICharacterPortraitController.OnPortraitSelected += HandleOnCharacterSelected;


        if (this.RenderCamera != null)
        {
            this.RenderCamera.SetActive(true);
        }
    }


    /// <summary>
    /// This function is called when the behaviour becomes disabled or inactive.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        // Deactivating stops a running load coroutine, so its busy flag is cleared; enabling
        // loads the equipped character again.
        IsChangingCharacter = false;
        if (this.RenderCamera != null)
        {
            this.RenderCamera.SetActive(false);
        }

        CFPTUICharacterPortraitController.OnPortraitSelected -= HandleOnCharacterSelected;
    }
    #endregion

    #region Controller
    /// <summary>
    /// Inits the subcontrollers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        if (CharacterContainer != null)
        {
            CharacterContainer.SetActive(true);
        }

        ChangeCharacterTo(Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character);
    }
    #endregion

    #region Event Handler
    /// <summary>
    /// Raises the on change character started event.
    /// </summary>
    public static event Action<string> OnChangeCharacterStarted;

    /// <summary>
    /// Raises the on change character finished event.
    /// </summary>
    public static event Action<string> OnChangeCharacterFinished;
    #endregion

    #region Public
    /// <summary>
    /// Changes the character to.
    /// </summary>
    /// <param name="characterId">Character identifier.</param>
    public void ChangeCharacterTo(string characterId)
    {
        // Requests made while a load is running are dropped, not queued, so a quick second
        // selection can be lost.
        if (!IsChangingCharacter)
        {
            IsChangingCharacter = true;
            NotifyChangeCharacterStarted(characterId);
            ShowSpinner(true);
            // The old model is destroyed before loading so two characters never share the
            // container.
            RemoveCurrentCharacter();
            StartCoroutine(ChangeCharacterCoroutine(characterId));
        }
    }

    /// <summary>
    /// Shows the spinner.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowSpinner(bool show)
    {
        if (LoadingSpinner != null)
        {
            LoadingSpinner.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Handles tap event.
    /// </summary>
    public void Tap()
    {
        Debug.Log("Tap!!!");
        if (!IsChangingCharacter && CurrentCharacter != null)
        {
            CurrentCharacter.PlayAnimation(GetRandomAnimation());
        }
    }
    #endregion
    #region Protected

    /// <summary>
    /// Removes the current character.
    /// </summary>
    protected void RemoveCurrentCharacter()
    {
        if (CurrentCharacter != null)
        {
            Destroy(CurrentCharacter.gameObject);
        }
    }

    /// <summary>
    /// Changes the character coroutine.
    /// </summary>
    /// <returns>The character coroutine.</returns>
    /// <param name="characterId">Character identifier.</param>
    protected IEnumerator ChangeCharacterCoroutine(string characterId)
    {
        // The character manager is initialised first so character data is available even if this
        // runs before other screens.
        Singleton<CFPTCharacterManagerImpl>.Instance.Init(true);
        CFPTCharacterData characterData = Singleton<CFPTCharacterManagerImpl>.Instance.GetCharacterData(characterId);
        if (characterData != null)
        {
            string resPath = characterData.GameCharacterResourcePath;
            ResourceRequest request = Resources.LoadAsync<CFPTGameCharacter>(resPath);
            // Waiting until end of frame each step keeps the load from blocking the UI.
            while (!request.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            // If the asset fails to load the spinner stays visible, but the busy flag is still
            // cleared below.
            if (request.isDone && request.asset != null)
            {
                CurrentCharacter = Instantiate((CFPTGameCharacter)request.asset);
                SetupCharacter(CurrentCharacter);
                ShowSpinner(false);
            }
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to get character data. " + characterId);
        }

        // Clearing the flag and notifying always happen, even when the character data was not
        // found.
        IsChangingCharacter = false;
        NotifyChangeCharacterFinished(characterId);


        yield return null;
    }

    /// <summary>
    /// Setups the character.
    /// </summary>
    /// <param name="character">Character.</param>
    protected void SetupCharacter(CFPTGameCharacter character)
    {
        if (character != null)
        {
            if (CharacterContainer != null)
            {
                // Without a container the model stays at the scene root but is still reset to zero
                // position and identity rotation.
                character.transform.SetParent(CharacterContainer.transform);
            }
            character.transform.localPosition = Vector3.zero;
            character.transform.localScale = Vector3.one;
            character.transform.localRotation = Quaternion.identity;
            character.Init(null, null, false);
            character.PlayAnimation("idle");
        }
    }

    /// <summary>
    /// Gets the random animation.
    /// </summary>
    /// <returns>The random animation.</returns>
    protected string GetRandomAnimation()
    {
        string[] _animationList = { "win", "dead", "selfcast_2h_cast", "projectile_1h_cast" };
        // Range with integer bounds excludes the maximum, so with 4 names the index is 0 to 3.
        int _rndIndex = UnityEngine.Random.Range(0, _animationList.Length);
        return _animationList[_rndIndex];
    }

    /// <summary>
    /// Notifies the change character started.
    /// </summary>
    /// <param name="characterId">Character identifier.</param>
    protected void NotifyChangeCharacterStarted(string characterId)
    {
        if (OnChangeCharacterStarted != null)
        {
            OnChangeCharacterStarted(characterId);
        }
    }

    /// <summary>
    /// Notifies the change character finished.
    /// </summary>
    /// <param name="characterId">Character identifier.</param>
    protected void NotifyChangeCharacterFinished(string characterId)
    {
        if (OnChangeCharacterFinished != null)
        {
            OnChangeCharacterFinished(characterId);
        }
    }
    #endregion

    #region Event Handler
    /// <summary>
    /// Handles the on character selected.
    /// </summary>
    /// <param name="characterId"></param>
    /// <param name="portraitState"></param>
    protected void HandleOnCharacterSelected(string characterId, CFPTCharacterPortraitState portraitState)
    {
        // A new load starts only when no model is shown or a different id is selected.
        if (CurrentCharacter == null || !CurrentCharacter.Id.Equals(characterId))
        {
            ChangeCharacterTo(characterId);
        }
    }
    #endregion
}
