/// <summary>
/// Manager holding one player record; initialization only loads it, and subclasses define loading
/// and saving.
/// </summary>
public abstract class PlayerManager<T> : Manager where T : PlayerData
{
    public T Player;

    protected override void InitActions(bool forceInit)
    {
        LoadPlayerData();
    }

    protected abstract void LoadPlayerData();
    public abstract void SavePlayerData();
}
