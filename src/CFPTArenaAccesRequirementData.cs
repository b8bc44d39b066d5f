/*
 * An arena's entry rules: minimum points plus coin and points registration fees, all zero by
 * default.
 */
using System;

[Serializable]
public class CFPTArenaAccesRequirementData
{
    public int MinPoints;
    
    public int CoinsRegistrationFee;

    public int PointsRegistrationFee;

    public CFPTArenaAccesRequirementData()
    {
        MinPoints = 0;
        CoinsRegistrationFee = 0;
        PointsRegistrationFee = 0;
    }
}
