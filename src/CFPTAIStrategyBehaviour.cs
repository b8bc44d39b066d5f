/*
 * Base of every AI behaviour. The controller calls Validate after loading, which destroys invalid
 * behaviours, and then CheckPreCondition before each run. Execute runs ExecuteActions and Finish
 * runs FinishActions, and these raise the static OnExecuted and OnFinished events that the
 * controller uses to track its active behaviour. IsExecuting makes Execute run once until Finish
 * or Reset, and Finish acts only once per execution.
 */
using UnityEngine;

using System;

public abstract class CFPTAIStrategyBehaviour : DBGameObject<CFPTAIStrategyBehaviourData>
{
    public bool IsExecuting {
        get;
        protected set;
    }

    public bool IsFinished {
        get;
        protected set;
    }

    public bool IsDestroyed {
        get;
        protected set;
    }

    public CFPTAIGameStateController GameStateController {
        get;
        set;
    }

    public CFPTPlayerController PlayerController;

    // ranges are in percentage, 0.0 - 1.0
    public CFPTFloatRange HealthRangeToApplyBehaviour;

    /// <summary>
    /// With no Data the behaviour counts as cancellable, so the controller may pick a new behaviour
    /// while it runs.
    /// </summary>
    public bool IsCancellable
    {
        get { return (Data == null || Data.IsCancellable); }
    }

    /// <summary>
    /// With no Data this is false, so the behaviour cannot replace another active one.
    /// </summary>
    public bool CancelActiveBehaviourIfAble
    {
        get { return (Data != null && Data.CancelActiveBehaviourIfAble); }
    }

    /// <summary>
    /// Static: every behaviour instance raises these events, so listeners must check which
    /// behaviour sent them.
    /// </summary>
    public static event Action<CFPTAIStrategyBehaviour> OnExecuted;

    public static event Action<CFPTAIStrategyBehaviour> OnFinished;

    protected override void InitActions(bool forceInit)
    {
        base.InitActions (forceInit);
        LoadData ();
    }

    /// <summary>
    /// An invalid behaviour sets IsDestroyed and has its whole GameObject destroyed, which Unity
    /// carries out at the end of the frame. The caller gets false and must drop its reference.
    /// </summary>
    public bool Validate() {
        bool ret = false;
        if (!IsValidBehaviour())
        {
            IsDestroyed = true;
            Destroy(gameObject);
        }
        else
        {
            ret = true;
        }
        return ret;
    }

    protected virtual bool IsValidBehaviour() {
        return true;
    }

    protected virtual void LoadData() {
        Reset ();
    }

    public abstract bool CheckPreCondition ();

    /// <summary>
    /// Clears IsFinished so that CheckPostCondition reports false until this run finishes.
    /// </summary>
    public void Execute() {
        if (!IsExecuting)
        {
            IsFinished = false;
            IsExecuting = true;
            ExecuteActions();
        }
    }

    /// <summary>
    /// Only the first call after Execute runs FinishActions; later calls, or calls without a prior
    /// Execute, do nothing.
    /// </summary>
    public void Finish() {
        if(IsExecuting && !IsFinished) {
            IsExecuting = false;
            IsFinished = true;
            FinishActions ();
        }
    }

    protected virtual void ExecuteActions() {
        NotifyStrategyExecuted ();
    }

    protected virtual void FinishActions() {
        NotifyStrategyFinished ();
    }

    public virtual bool CheckPostCondition() {
        return IsFinished;
    }

    /// <summary>
    /// Called through LoadData during initialization, so re-initializing a behaviour makes it ready
    /// to execute again.
    /// </summary>
    public virtual void Reset() {
        IsExecuting = false;
        IsFinished = false;
    }

    protected void NotifyStrategyExecuted()
    {
        if (OnExecuted != null)
            OnExecuted.Invoke(this);
    }

    protected void NotifyStrategyFinished()
    {
        if (OnFinished != null)
            OnFinished.Invoke(this);
    }
}
