using System.Collections.Generic;

/// <summary>
/// What the AI strategy reads of one of the players.
/// </summary>
public class CFPTAIPlayerStateData
{
    public float Mana;
    public float Health;
    public float MaxHealth;
    public CFPTGameCard CurrentPlayedCard;
}

/// <summary>
/// What the AI strategy reads of the match: its deck and hand, the opponent's cards seen so far,
/// and both players' state.
/// </summary>
public class CFPTAIGameStateData
{
    public List<string> DeckCards = new List<string>();
    public List<CFPTGameCard> HandCards = new List<CFPTGameCard>();
    public List<CFPTGameCard> KnownOpponentCards = new List<CFPTGameCard>();
    public CFPTAIPlayerStateData AIPlayerState = new CFPTAIPlayerStateData();
    public CFPTAIPlayerStateData OpponentPlayerState = new CFPTAIPlayerStateData();
}

/// <summary>
/// Keeps the match state for the AI, refreshed by UpdatePlayersState from the AI's player
/// controller and its opponent.
/// </summary>
public class CFPTAIGameStateController
{
    public CFPTAIGameStateData Data { get; protected set; }

    public bool IsInitialized { get; protected set; }

    protected CFPTPlayerController AIPlayer;

    public void Init(CFPTPlayerController aiPlayer)
    {
        AIPlayer = aiPlayer;
        Data = new CFPTAIGameStateData();
        IsInitialized = true;
        UpdatePlayersState();
    }

    public void UpdatePlayersState()
    {
        if (!IsInitialized || AIPlayer == null || AIPlayer.Data == null)
        {
            return;
        }

        Data.DeckCards = AIPlayer.GetSelectedDeckData() != null ? AIPlayer.GetSelectedDeckData().Cards : new List<string>();
        Data.HandCards = AIPlayer.Hand;
        UpdatePlayerState(AIPlayer, Data.AIPlayerState);

        CFPTPlayerController opponent = AIPlayer.GetOpponentPlayer();
        if (opponent != null && opponent.Data != null)
        {
            UpdatePlayerState(opponent, Data.OpponentPlayerState);
            CFPTGameCard played = Data.OpponentPlayerState.CurrentPlayedCard;
            if (played != null && !Data.KnownOpponentCards.Exists(card => card != null && card.CardId == played.CardId))
            {
                Data.KnownOpponentCards.Add(played);
            }
        }
    }

    protected void UpdatePlayerState(CFPTPlayerController player, CFPTAIPlayerStateData state)
    {
        state.Mana = player.Data.CurrentData.Mana;
        state.Health = player.Data.CurrentData.Health;
        state.MaxHealth = player.Data.MaxData.Health;

        List<CFPTGameCard> casting = player.GetCardsByState(CFPTGameCardState.Predeployed) ?? player.GetCardsByState(CFPTGameCardState.Played);
        state.CurrentPlayedCard = casting != null ? casting[casting.Count - 1] : null;
    }
}
