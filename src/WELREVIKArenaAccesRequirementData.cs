using System;

[Serializable]
public class WELREVIKArenaAccesRequirementData
{
    /// <summary>
    /// Points the player needs to enter; it is compared with the player's current points.
    /// </summary>
    public int MinPoints;
    
    public int CoinsRegistrationFee;

    public int PointsRegistrationFee;

    public WELREVIKArenaAccesRequirementData()
    {
        MinPoints = 0;
        CoinsRegistrationFee = 0;
        PointsRegistrationFee = 0;
    }
}
