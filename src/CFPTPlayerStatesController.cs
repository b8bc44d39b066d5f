using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// CFPTPlayerStatesController is a class that controls the player's states.
/// </summary>
public class CFPTPlayerStatesController : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }
    public bool IsPaused
    {
        get
        {
            // Paused while a game mode exists but has not started. With no game mode, this is not
            // paused.
            return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted;
        }
    }
    public CFPTPlayerController PlayerController;
    /// <summary>
    /// Full blink cycle length. It is split evenly across active states but never goes below
    /// MinTimeBetweenBlinks.
    /// </summary>
    public float TimeBetweenBlinks = 1.0f;
    public float MinTimeBetweenBlinks = 0.3f;
    public float BlinkingTime = 0.2f;
    public GameObject Character;

    protected List<CFPTActiveStateData> ActiveStates;
    protected Material CharacterMaterial;
    protected float timeBetweenBlinksCounter;
    protected float blinkingTimeCounter;
    protected float counter;
    protected int stateIndex;
    protected bool isBlinking;

    /// <summary>
    /// Initializes the player state controller.
    /// </summary>
    /// <param name="forceInit">If true, the player state controller will be initialized regardless of its current state.</param>
    public void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            ActiveStates = new List<CFPTActiveStateData>();
            timeBetweenBlinksCounter = 0.0f;
            blinkingTimeCounter = 0.0f;
            stateIndex = 0;
            counter = 0.0f;
            
            if (Character != null)
            {
                // materials[0] gives a per-renderer instance, so tinting does not change the
                // shared asset. Expects a SkinnedMeshRenderer on Character.
                CharacterMaterial = Character.GetComponent<SkinnedMeshRenderer>().materials[0];
            }
            
            IsInitialized = true;
        }
    }

    public void OnEnable()
    {
        BindEvents();
    }

    /// <summary>
    /// Every interval, starts a blink for the next state in round-robin order.
    /// </summary>
    public void Update()
    {
        if (IsInitialized && ActiveStates != null && ActiveStates.Count > 0 && !IsPaused)
        {
            if (timeBetweenBlinksCounter < MinTimeBetweenBlinks)
            {
                timeBetweenBlinksCounter = MinTimeBetweenBlinks;
            }

            if (counter >= timeBetweenBlinksCounter)
            {
                counter = 0.0f;
                StartCoroutine(ChangeCharacterMaterial());
            }
            else
            {
                counter += Time.deltaTime;
            }
        }
    }

    public void OnDisable()
    {
        UnBindEvents();
    }

    public void BindEvents()
    {
        CFPTPlayerController.OnNewCharacterStateAdded += CFPTPlayerController_OnNewCharacterStateAdded;
        CFPTPlayerController.OnCharacterStateRemoved += CFPTPlayerController_OnCharacterStateRemoved;
    }

    public void UnBindEvents()
    {
        CFPTPlayerController.OnNewCharacterStateAdded -= CFPTPlayerController_OnNewCharacterStateAdded;
        CFPTPlayerController.OnCharacterStateRemoved -= CFPTPlayerController_OnCharacterStateRemoved;
    }

    /// <summary>
    /// Coroutine that changes the character's material to the color of the next active state, then changes it back to white after a certain amount of time.
    /// </summary>
    /// <returns>An IEnumerator that can be used to control the coroutine.</returns>
    protected IEnumerator ChangeCharacterMaterial()
    {
        if (CharacterMaterial != null && ActiveStates != null && ActiveStates.Count > 0)
        {
            if (stateIndex >= ActiveStates.Count)
            {
                stateIndex = 0;
            }

            CFPTActiveStateData currentState = ActiveStates[stateIndex];
            if (currentState != null)
            {
                CharacterMaterial.color = GetStateColor(currentState.CharacterState);
            }
            else
            {
                Debug.LogError("NULASO");
            }
            stateIndex++;
            yield return new WaitForSeconds(BlinkingTime);
            CharacterMaterial.color = Color.white;
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Gets the color associated with a given character state.
    /// </summary>
    /// <param name="state">The character state to get the color for.</param>
    /// <returns>The color associated with the given character state, or white if no color is found.</returns>
    protected Color GetStateColor(CFPTCharacterState state)
    {
        Color stateColor = Color.white;

        CFPTCharacterStateData characterStateData = Singleton<CFPTDataManagerImpl>.Instance.GetCharacterState(state);
        if (characterStateData != null)
        {
            stateColor = characterStateData.Color;
        }

        return stateColor;
    }

    /// <summary>
    /// Resets the player state controller.
    /// </summary>
    protected void Reset()
    {
        StopAllCoroutines();
        if (CharacterMaterial != null)
        {
            CharacterMaterial.color = Color.white;
        }
    }

    private void CFPTPlayerController_OnCharacterStateRemoved(CFPTPlayerController playerController, CFPTActiveStateData stateToRemove)
    {
        if (ActiveStates != null && ActiveStates.Count > 0)
        {
            // Events are static and shared by all fighters, so only events for this controller's
            // Id are handled.
            if (this.PlayerController != null && this.PlayerController.Id == playerController.Id)
            {
                ActiveStates.Remove(stateToRemove);
                // When the last state is removed, Count is 0 and the float division gives
                // infinity. This is harmless because Update stops once the list is empty.
                timeBetweenBlinksCounter = TimeBetweenBlinks / ActiveStates.Count;
                // Stops any blink that is running and restores white, so a removed state's colour
                // does not stay on.
                Reset();
            }
        }
    }

    private void CFPTPlayerController_OnNewCharacterStateAdded(CFPTPlayerController playerController, CFPTActiveStateData newState)
    {
        if (ActiveStates != null)
        {
            if (this.PlayerController != null && this.PlayerController.Id == playerController.Id)
            {
                ActiveStates.Add(newState);
                // For example, with 1 second and 4 states this gives 0.25, which Update raises to
                // the 0.3 minimum.
                timeBetweenBlinksCounter = TimeBetweenBlinks / ActiveStates.Count;
            }
        }
    }
}
