/// <summary>
/// Base database record with an Id and resource path, both initialized empty.
/// </summary>
public class DBData
{
    public string Id;
    public string ResourcePath;
    public DBData()
    {
        Id = string.Empty;
        ResourcePath = string.Empty;
    }
}
