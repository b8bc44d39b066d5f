using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Clase CFPTGameCardEffect. El efecto que se ejecutará cuando un jugador juegue una carta.
/// </summary>
public class CFPTGameCardEffect : MonoBehaviour
{
    /// <summary>
    /// Carta en juego
    /// </summary>
    public CFPTGameCard GameCard;

    /// <summary>
    /// Colección con las fases del efecto. No todos los efectos cuentan con todas las fases.
    /// </summary>
    public List<CFPTGameCardEffectPhaseData> Phases;

    /// <summary>
    /// Contenido de la fase actual para los efectos.
    /// </summary>
    protected CFPTGameCardEffectPhase CurrentPhase;

    /// <summary>
    /// Referencia al pivote usado en la fase previa.
    /// </summary>
    protected GameObject previousPhasePivot;

    /// <summary>
    /// Indica si el efecto ha sido inicializado.
    /// </summary>
    public bool IsInitialized
    {
        // The setter is protected, so the flag is changed only by this class and its subclasses.
        get;
        protected set;
    }

    /// <summary>
    /// Indica si el efecto se está ejecutando.
    /// </summary>
    public bool IsPlaying
    {
        get;
        protected set;
    }

    /// <summary>
    /// Indica si el efecto ya ha finalizado.
    /// </summary>
    public bool IsFinished
    {
        get;
        protected set;
    }

    /// <summary>
    /// Función Init de la clase CFPTGameCardEffect
    /// </summary>
    public void Init(bool forceInit = false)
    {
        // A second Init does nothing unless forceInit is true; forcing runs InitActions again,
        // which resets the playing state.
        if (!IsInitialized || forceInit)
        {
            // Set before InitActions, so a subclass that calls Init again from there does not
            // repeat the work.
            IsInitialized = true;
            InitActions(forceInit);
            // The static OnInitialized event is raised only after the actions have run.
            NotifyOnInitialized();
        }
    }

    /// <summary>
    /// Callback para cuando el componente es activado.
    /// </summary>
    protected void OnEnable()
    {
        // Subscriptions follow the enabled state, so a disabled effect ignores every card event.
        BindEvents();
    }

    /// <summary>
    /// Callback para cuando el componente es desactivado.
    /// </summary>
    protected void OnDisable()
    {
        UnBindEvents();
    }

    /// <summary>
    /// Liga los envetos necesarios para la ejecución correcta de la carta.
    /// </summary>
    protected virtual void BindEvents()
    {
        // All of these are static events; IsValidGameCard filters them down to this effect's card.
        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardPredeployed += CFPTGameCard_OnGameCardPredeployed;
        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
        CFPTGameCard.OnGameCardCancelled += CFPTGameCard_OnGameCardCancelled;
        // Interruption comes per player, not per card.
        CFPTPlayerController.OnAllCardsInterrupted += CFPTPlayerController_OnAllCardsInterrupted;
    }

    /// <summary>
    /// Desliga los eventos del efecto.
    /// </summary>
    protected virtual void UnBindEvents()
    {
        // Must mirror BindEvents, or static events keep references to a disabled or destroyed
        // component.
        CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardPredeployed -= CFPTGameCard_OnGameCardPredeployed;
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
        CFPTGameCard.OnGameCardCancelled -= CFPTGameCard_OnGameCardCancelled;
        CFPTPlayerController.OnAllCardsInterrupted -= CFPTPlayerController_OnAllCardsInterrupted;
    }

    /// <summary>
    /// Carga los datos necesarios del efecto.
    /// </summary>
    protected virtual void InitActions(bool forceInit)
    {
        // Subclasses override this to load their phase data before playing.
        LoadData();
    }

    /// <summary>
    /// Carga los datos de las fases del efecto.
    /// </summary>
    protected virtual void LoadData()
    {
        // Loading starts from a clean state, with no phase and with IsPlaying and IsFinished
        // false.
        Reset();
    }

    /// <summary>
    /// Obtiene los datos de una fase.
    /// </summary>
    /// <param name="phaseId">El Id de la fase a buscar.</param>
    public virtual CFPTGameCardEffectPhaseData GetPhaseData(CFPTGameCardEffectPhaseId phaseId)
    {
        // The first phase with a matching id is used; duplicate ids are ignored.
        CFPTGameCardEffectPhaseData result = null;
        if (Phases != null && Phases.Count > 0)
        {
            foreach (CFPTGameCardEffectPhaseData phase in Phases)
            {
                if (phase != null && phase.PhaseId == phaseId)
                {
                    result = phase;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Ejecuta el efecto.
    /// </summary>
    public void Play()
    {
        // Play runs only once per run; Reset clears IsPlaying so the effect can play again.
        if (!IsPlaying && !IsFinished)
        {
            IsPlaying = true;
            PlayActions();
        }
    }

    /// <summary>
    /// Finaliza el efecto.
    /// </summary>
    public void Finish()
    {
        // Finishing always passes through the Destroy phase and then resets.
        if (IsPlaying && !IsFinished)
        {
            // Not forced, so a current phase ordered after Destroy logs an error and is not
            // replaced; FinishActions still resets the state.
            ChangePhase(CFPTGameCardEffectPhaseId.Destroy);
            FinishActions();
        }
    }

    /// <summary>
    /// Ejecuta las acciones del efecto.
    /// </summary>
    protected virtual void PlayActions()
    {
        // The phase to start follows the card's current state, so a card that is already deployed
        // jumps straight to Deploy.
        if (GameCard != null)
        {
            // States not listed here start no phase, but IsPlaying still stays true.
            switch (GameCard.State)
            {
                case CFPTGameCardState.Played:
                {
                    PlayedActions();
                }
                break;
                case CFPTGameCardState.Predeployed:
                {
                    PreDeployedActions();
                }
                break;
                case CFPTGameCardState.Deployed:
                {
                    DeployedActions();
                }
                break;
                case CFPTGameCardState.Destroyed:
                {
                    DestroyedActions();
                }
                break;
                case CFPTGameCardState.Cancelled:
                {
                    CancelledActions();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Finaliza las acciones del efecto.
    /// </summary>
    protected virtual void FinishActions()
    {
        Reset();
    }

    /// <summary>
    /// Reinicia las acciones del efecto.
    /// </summary>
    protected virtual void Reset()
    {
        IsPlaying = false;
        // IsFinished is cleared here, and no shown code ever sets it to true.
        IsFinished = false;
        // The old phase object is only dropped here, not finished; callers finish it through
        // ChangePhase first.
        CurrentPhase = null;
        // A predeploy animation wait still running belongs to the run that ends here.
        StopAllCoroutines();
    }

    /// <summary>
    /// Acciones del efecto al jugar la carta.
    /// </summary>
    protected virtual void PlayedActions()
    {
        // Start is the first phase of the sequence.
        ChangePhase(CFPTGameCardEffectPhaseId.Start);
    }

    /// <summary>
    /// Acciones del efecto en predespliegue de la carta.
    /// </summary>
    protected virtual void PreDeployedActions()
    {
        // With an animation time, the coroutine waits and then moves on to AnimationFinished; with
        // zero or no data, only Predeploy runs.
        if (GameCard != null && GameCard.CardData != null && GameCard.CardData.AnimationTime > 0)
        {
            StartCoroutine(PredeployAnimationsCoroutine());
        }
        else
        {
            ChangePhase(CFPTGameCardEffectPhaseId.Predeploy);
        }
    }

    /// <summary>
    /// Impact is started right before Deploy by the deployed callback.
    /// </summary>
    protected virtual void ImpactActions()
    {
        // Not forced, so it is rejected if the current phase is ordered after Impact.
        ChangePhase(CFPTGameCardEffectPhaseId.Impact);
    }

    /// <summary>
    /// Acciones del efecto al desplegar la carta.
    /// </summary>
    protected virtual void DeployedActions()
    {
        ChangePhase(CFPTGameCardEffectPhaseId.Deploy);
    }

    /// <summary>
    /// Acciones del efecto al destruir la carta.
    /// </summary>
    protected virtual void DestroyedActions()
    {
        // Forced so that destruction always shows, even from a later or identical phase.
        ChangePhase(CFPTGameCardEffectPhaseId.Destroy, true, true);

        // Resetting after the phase clears CurrentPhase without finishing the destroy phase just
        // started, so that phase object is not finished from here.
        FinishActions();
    }

    /// <summary>
    /// Acciones del efecto al cancelar la carta.
    /// </summary>
    protected virtual void CancelledActions()
    {
        // Forced so a cancel can interrupt any phase.
        ChangePhase(CFPTGameCardEffectPhaseId.Cancel, true, true);

        FinishActions();
    }

    /// <summary>
    /// Acciones del efecto al terminar por interrupción la carta.
    /// </summary>
    protected virtual void InterruptedActions()
    {
        // Forced, because an interruption can arrive in any phase.
        ChangePhase(CFPTGameCardEffectPhaseId.Interrupt, true, true);

        FinishActions();
    }

    /// <summary>
    /// Función ChangePhase de la clase CFPTGameCardEffect
    /// </summary>
    protected virtual void ChangePhase(CFPTGameCardEffectPhaseId phaseId, bool finishCurrentPhase = true, bool forceChange = false)
    {
        // Every request is logged, including those that are rejected.
        Debug.Log("[" + GetType().Name + "] Changing to phase: " + phaseId);
        // A change is allowed when there is no phase, when the id is different, or when it is
        // forced.
        if (CurrentPhase == null || CurrentPhase.Id != phaseId || forceChange)
        {
            // Without forcing, phases only move forward in enum order. Going from Deploy back to
            // Start logs an error and keeps Deploy.
            if (CurrentPhase != null && CurrentPhase.Id > phaseId && !forceChange)
            {
                // Reads GameCard.CardId without a null check on GameCard.
                Debug.LogError("[" + GetType().Name + "] Incorrect phase to go. From: " + CurrentPhase.Id + " -- To: " + phaseId + " (" + GameCard.CardId + ").");
                return;
            }
            if (finishCurrentPhase)
            {
                // The old phase is finished before the new one is created, so the two do not
                // overlap.
                FinishCurrentPhase();
            }
            // The new phase starts even if it has no prefab data; in that case CurrentPhase keeps
            // pointing at the phase that was just finished.
            StartNewPhase(phaseId);
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] You are trying to change to the same phase: " + phaseId + " (" + GameCard.CardId + ")");
        }
    }

    /// <summary>
    /// Función FinishCurrentPhase de la clase CFPTGameCardEffect
    /// </summary>
    protected virtual void FinishCurrentPhase()
    {
        if (CurrentPhase != null)
        {
            CurrentPhase.FinishEffect();
        }
    }

    /// <summary>
    /// Inicia una nueva fase del efecto.
    /// </summary>
    protected virtual void StartNewPhase(CFPTGameCardEffectPhaseId phaseId)
    {
        // A missing phase id or prefab only logs a warning, so effects may leave out phases.
        CFPTGameCardEffectPhaseData phaseData = GetPhaseData(phaseId);

        if (phaseData != null && phaseData.PhasePrefab != null)
        {
            // A fresh copy is made for every phase change; the old copy is not destroyed here.
            CurrentPhase = Instantiate(phaseData.PhasePrefab);
            // Setting Id on the copy is what ChangePhase compares against later.
            CurrentPhase.Id = phaseId;

            // Setup has to come before Init and StartEffect so the phase starts at its final
            // position and with its card.
            SetupPhase(CurrentPhase);

            CurrentPhase.Init(true);

            CurrentPhase.StartEffect();
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] There is no PhaseData related to this card's phase: " + phaseId + " -- "  + GameCard.CardId);
        }
    }

    /// <summary>
    /// Prepara la fase del efecto con la posición deseada.
    /// </summary>
    protected virtual void SetupPhase(CFPTGameCardEffectPhase phase)
    {
        // Placement uses the phase's Config; without a Config, only GameCard is assigned.
        if (phase != null)
        {
            // The card is assigned before any pivot lookup, so the phase can use it.
            phase.GameCard = GameCard;
            if (phase.Config != null)
            {
                GameObject phasePivot = GetPhasePivot(phase);

                if (phasePivot != null)
                {
                    // Parented first, so the offset is applied in the pivot's local space.
                    phase.transform.SetParent(phasePivot.transform);
                    
                    phase.transform.localPosition = Vector3.zero + phase.Config.Offset;
                    // The world rotation is copied from the pivot, so Offset is not rotated again.
                    phase.transform.rotation = phasePivot.transform.rotation;

                    // Detached after being placed, so it stays where the previous phase was while
                    // the pivot moves on.
                    if (phase.Config.SpawnTargetId == CFPTEffectTargetId.PreviousPhasePosition)
                    {
                        phase.transform.SetParent(null);
                    }

                    // Remembered so a later phase that uses PreviousPhasePosition spawns at this
                    // pivot.
                    previousPhasePivot = phasePivot;
                }

                GameObject lookTargetGO = null;
                switch (phase.Config.LookAtOption)
                {
                    case CFPTEffectLookAtOption.Camera:
                    {
                        // Uses Camera.main, which is null when no camera is tagged MainCamera.
                        lookTargetGO = Camera.main.gameObject;
                    }
                    break;
                    case CFPTEffectLookAtOption.OpponentWizard:
                    case CFPTEffectLookAtOption.OpponentCreature:
                    case CFPTEffectLookAtOption.OpponentCreature01:
                    case CFPTEffectLookAtOption.OpponentCreature02:
                    case CFPTEffectLookAtOption.OpponentCreature03:
                    case CFPTEffectLookAtOption.OpponentCreature04:
                    {
                        // Every opponent option resolves through the card's own target, not
                        // through the option's value.
                        GameObject targetGO = GameCard.GetTargetGO();
                        if (targetGO != null)
                        {
                            CFPTActorPivotConfig actorPivotconfig = targetGO.GetComponent<CFPTActorPivotConfig>();
                            if (actorPivotconfig != null)
                            {
                                // Uses the named pivot when the target has a pivot config, and
                                // otherwise the whole target.
                                lookTargetGO = actorPivotconfig.GetPivotGOById(phase.Config.TargetPivotId);
                            }
                            else
                            {
                                lookTargetGO = targetGO;
                            }
                        }
                    }
                    break;
                    case CFPTEffectLookAtOption.SelfBody:
                    {
                        // Faces the player's current character.
                        lookTargetGO = GameCard.PlayerController.CurrentGameCharacter.gameObject;
                    }
                    break;
                }

                if (lookTargetGO != null)
                {
                    // LookAt runs after the pivot rotation was copied, so it replaces that
                    // rotation whenever there is a target.
                    phase.transform.LookAt(lookTargetGO.transform.position);
                }

                //Path
                if (phase.Config.Path != null)
                {
                    // The path is scaled after placement, so the scale uses the phase's final
                    // position.
                    SetupPhasePath(phase);
                }
            }
        }
    }

    /// <summary>
    /// Obtiene el pivote a usar para la fase.
    /// </summary>
    /// <param name="phase">La fase a obtener el pivote.</param>
    /// <returns>El pivote para la fase indicada.</returns>
    protected virtual GameObject GetPhasePivot(CFPTGameCardEffectPhase phase)
    {
        // Returns null when nothing is found, and the phase then keeps its instantiated position.
        GameObject result = null;
        if (phase != null && phase.Config != null)
        {
            if (phase.Config.SpawnTargetId == CFPTEffectTargetId.PreviousPhasePosition)
            {
                // Null until some earlier phase found a pivot.
                result = previousPhasePivot;
            }
            else
            {
                CFPTActorPivotConfig actorPivotConfig = null;
                if (phase.Config.SpawnTargetId == CFPTEffectTargetId.Self)
                {
                    // Self resolves through the overridable GetThisActorPivotConfig, so subclasses
                    // choose the pivot owner.
                    actorPivotConfig = GetThisActorPivotConfig();
                }
                else if (phase.Config.SpawnTargetId == CFPTEffectTargetId.CardTarget)
                {
                    GameObject targetGO = GameCard.GetTargetGO();
                    if (targetGO != null)
                    {
                        actorPivotConfig = targetGO.GetComponent<CFPTActorPivotConfig>();
                    }
                }

                if (actorPivotConfig != null)
                {
                    // The spawn pivot id chooses which pivot on the actor to use.
                    CFPTActorPivotId pivot = phase.Config.SpawnPivotId;
                    result = actorPivotConfig.GetPivotGOById(pivot);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Prepara la fase del efecto con la posición deseada para Path objects.
    /// </summary>
    protected virtual void SetupPhasePath(CFPTGameCardEffectPhase phase)
    {
        if (GameCard != null && phase != null && phase.Config != null && phase.Config.Path != null)
        {
            Jacovone.PathMagic pathMagic = phase.Config.Path.GetComponent<Jacovone.PathMagic>();
            if (pathMagic != null)
            {
                GameObject targetGO = GameCard.GetTargetGO();
                if (targetGO != null)
                {
                    CFPTActorPivotConfig actorPivotconfig = targetGO.GetComponent<CFPTActorPivotConfig>();
                    // A target without a CFPTActorPivotConfig has no pivot, as with a missing id.
                    GameObject pivot = actorPivotconfig != null ? actorPivotconfig.GetPivotGOById(phase.Config.TargetPivotId) : null;
                    if (pivot != null)
                    {
                        // Scales the path so its end-to-end length matches the distance to the
                        // target. Authored with 5 units between the end waypoints and a target 10
                        // units away, the scale doubles.
                        float newDistance = Vector3.Distance(phase.Config.Path.transform.position, pivot.transform.position);
                        // Uses the first and last waypoints; if they coincide the distance is zero
                        // and the division gives infinity or NaN.
                        float defaultDistance = Vector3.Distance(pathMagic.Waypoints[0].position, pathMagic.Waypoints[pathMagic.Waypoints.Length - 1].position);
                        float scaleFactor = newDistance / defaultDistance;
                        phase.Config.Path.transform.localScale = phase.Config.Path.transform.localScale * scaleFactor;
                    }
                    else
                    {
                        Debug.LogWarning("[" + GetType().Name + "] There is no pivot GO to use as scale reference. PivotId: " + phase.Config.TargetPivotId);
                    }
                }
                else
                {
                    Debug.LogWarning("[" + GetType().Name + "] There is no target GO to use as scale reference. GameCard: " + GameCard.CardId);
                }

                // Velocity is set even when scaling failed.
                if (phase.Config.ControlPathVelocity)
                {
                    float deployTime = GameCard.CurrentDeployTime;
                    if (deployTime > 0f)
                    {
                        // The path speed is tied to the deploy time, so a 2 second deploy with
                        // correction factor 1 gives a bias of 0.5.
                        pathMagic.VelocityBias = (1f / deployTime) * phase.Config.VelocityBiasCorrectionFactor;
                    }
                    else
                    {
                        // A zero or negative deploy time falls back to normal speed instead of
                        // dividing by zero.
                        pathMagic.VelocityBias = 1f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The default pivot owner is the playing character; creatures override this.
    /// </summary>
    protected virtual CFPTActorPivotConfig GetThisActorPivotConfig()
    {
        CFPTActorPivotConfig result = null;
        // Returns null as soon as any link in the chain is missing.
        if (GameCard != null && GameCard.PlayerController != null && GameCard.PlayerController.CurrentGameCharacter != null && GameCard.PlayerController.CurrentGameCharacter != null)
        {
            result = GameCard.PlayerController.CurrentGameCharacter.gameObject.GetComponent<CFPTActorPivotConfig>();
        }

        return result;
    }

    public virtual bool IsValidGameCard(CFPTGameCard gameCard)
    {
        // Both the player Id and the CardId must match, so two copies of the same card for one
        // player both count as valid.
        return (gameCard != null && gameCard.PlayerController != null && !string.IsNullOrEmpty(gameCard.CardId)
        && GameCard != null && GameCard.PlayerController != null && !string.IsNullOrEmpty(GameCard.CardId)
        && gameCard.PlayerController.Id == GameCard.PlayerController.Id
        && gameCard.CardId.Equals(GameCard.CardId));
    }

    /// <summary>
    /// Corutina para controlar las animaciones de predespliegue.
    /// </summary>
    protected virtual IEnumerator PredeployAnimationsCoroutine()
    {
        ChangePhase(CFPTGameCardEffectPhaseId.Predeploy);

        // Read from GameCard again after the wait, so it assumes GameCard.CardData is still set.
        yield return new WaitForSeconds(GameCard.CardData.AnimationTime);

        // Not forced, so AnimationFinished must come after Predeploy in the enum.
        ChangePhase(CFPTGameCardEffectPhaseId.AnimationFinished);
    }

    /// <summary>
    /// Evento para notificar cuando un efecto se haya inicializado.
    /// </summary>
    protected void NotifyOnInitialized()
    {
        // Static event, raised for every effect instance.
        if (OnInitialized != null)
        {
            OnInitialized(this);
        }
    }

    /// <summary>
    /// Callback llamado cuando una carta ha sido jugada.
    /// </summary>
    /// <param name="gameCard">La carta jugada.</param>
    protected virtual void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
        // Only an idle effect starts; repeated played events do nothing while it runs.
        if (!IsPlaying && !IsFinished)
        {
            if (IsValidGameCard(gameCard))
            {
                Play();
            }
        }
    }

    /// <summary>
    /// Callback llamado cuando una carta ha sido predesplegada.
    /// </summary>
    /// <param name="gameCard">La carta predesplegada.</param>
    protected virtual void CFPTGameCard_OnGameCardPredeployed(CFPTGameCard gameCard)
    {
        // The remaining callbacks act only while playing, so events that arrive before Play or
        // after Reset are ignored.
        if (IsPlaying)
        {
            if (IsValidGameCard(gameCard))
            {
                PreDeployedActions();
            }
        }
    }

    /// <summary>
    /// Callback llamado cuando una carta ha sido desplegada.
    /// </summary>
    /// <param name="gameCard">La carta desplegada.</param>
    protected virtual void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
        if (IsPlaying)
        {
            if (IsValidGameCard(gameCard))
            {
                // Impact and then Deploy run one after the other; the Impact prefab is finished as
                // soon as Deploy starts.
                ImpactActions();
                DeployedActions();
            }
        }
    }

    /// <summary>
    /// Callback llamado cuando una carta ha sido destruida.
    /// </summary>
    /// <param name="gameCard">La carta destruida.</param>
    /// <param name="destroyedByInterruption">Indica si la destrucción es por interrupción.</param>
    protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        if (IsPlaying)
        {
            if (IsValidGameCard(gameCard))
            {
                // The flag decides between the Interrupt phase and the Destroy phase; both end in
                // a reset.
                if (destroyedByInterruption)
                {
                    InterruptedActions();
                }
                else
                {
                    DestroyedActions();
                }
            }
        }
    }

    /// <summary>
    /// Callback llamado cuando una carta ha sido cancelada.
    /// </summary>
    /// <param name="gameCard">La carta cancelada.</param>
    protected virtual void CFPTGameCard_OnGameCardCancelled(CFPTGameCard gameCard)
    {
        if (IsPlaying)
        {
            if (IsValidGameCard(gameCard))
            {
                CancelledActions();
            }
        }
    }

    /// <summary>
    /// Callback llamado cuando todas las cartas de un jugador han sido interrumpidas.
    /// </summary>
    /// <param name="playerController">El jugador quien ha sido interrumpido.</param>
    protected virtual void CFPTPlayerController_OnAllCardsInterrupted(CFPTPlayerController playerController, bool hitPlayer)
    {
        // Matches only on the player Id, so every playing effect of that player is interrupted;
        // hitPlayer is not used here.
        if (IsPlaying && playerController != null && GameCard != null && GameCard.PlayerController != null && playerController.Id == GameCard.PlayerController.Id)
        {
            InterruptedActions();
        }
    }

    /// <summary>
    ///  Evento que indica cuando un CFPTGameCardEffect se ha inicializado.
    /// </summary>
    public static event System.Action<CFPTGameCardEffect> OnInitialized;

    /// <summary>
    /// Clase CFPTGameCardEffectPhaseData. Datos correspondientes a una fase de una acción.
    /// </summary>
    [System.Serializable]
    public class CFPTGameCardEffectPhaseData
    {
        /// <summary>
        /// Id de la fase a ejecutar.
        /// </summary>
        public CFPTGameCardEffectPhaseId PhaseId;

        /// <summary>
        /// Prefab a usar en la fase.
        /// </summary>
        public CFPTGameCardEffectPhase PhasePrefab;
    }
}
