using UnityEngine;

/// <summary>
/// Player controller played by the computer: when the match starts it takes its strategy from the
/// strategy provider (the tutorial one while tutorials remain), hands it this controller and a
/// game state controller, and plays it.
/// </summary>
public class CFPTAIPlayerController : CFPTPlayerController
{
    public CFPTAIStrategyController AIController;
    public string StrategyId;
    public string TutorialStrategyId;

    protected override void BindEvents()
    {
        base.BindEvents();
        GameMode.OnGameModeStarted += GameMode_OnGameModeStarted;
    }

    protected override void UnBindEvents()
    {
        GameMode.OnGameModeStarted -= GameMode_OnGameModeStarted;
        base.UnBindEvents();
    }

    protected void GameMode_OnGameModeStarted(GameMode gameMode)
    {
        if (AIController != null || !(gameMode is CFPTGameMode))
        {
            return;
        }

        string strategyId = Singleton<CFPTTutorialManagerImpl>.Instance.AllTutorialsCompleted() ? StrategyId : TutorialStrategyId;
        AIController = Singleton<CFPTAIStrategyProviderImpl>.Instance.GetStrategyInstance(strategyId);
        if (AIController != null)
        {
            AIController.transform.SetParent(transform);
            AIController.PlayerController = this;
            AIController.GameStateController = new CFPTAIGameStateController();
            AIController.GameStateController.Init(this);
            AIController.Init(true);
            AIController.Activate(true);
            AIController.Play();
        }
    }
}
