/// <summary>
/// Adds a thumbnail path to the base record; all three strings start empty.
/// </summary>
public class DBDataThumbnail : DBData
{
    public string ThumbnailPath;
    public DBDataThumbnail()
    {
        Id = string.Empty;
        ResourcePath = string.Empty;
        ThumbnailPath = string.Empty;
    }
}
