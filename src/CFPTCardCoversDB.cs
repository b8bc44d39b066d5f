using UnityEngine;

/// <summary>
/// Clase CFPTCardCoversDB. Esta clase guarda la información de todas las portadas de baraja disponibles con que cuenta nuestra aplicación.
/// </summary>
[CreateAssetMenu(fileName = "CFPTCardCoversDB", menuName = "CFPTAssets/CardCoversDB", order = 1)]
public class CFPTCardCoversDB : DataBase<CFPTCardCoverData>
{
    /// <summary>
    /// An empty constructor; the covers are stored and looked up through
    /// DataBase&lt;CFPTCardCoverData&gt;.
    /// </summary>
    public CFPTCardCoversDB()
    {

    }
}
