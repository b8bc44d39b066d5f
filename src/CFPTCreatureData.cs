/*
 * Defines the serializable data for a creature: the animation names to trigger for each card
 * event, the card id that links a creature to its card, and movement and attack tuning. A creature
 * database asset, creatable from the asset menu, stores these entries. The constructors give new
 * entries empty animation names and unit speeds.
 */
using UnityEngine;

[System.Serializable]
public class CFPTCreatureAnimationData{
    public string Discard;
    public string Play;
    public string Cancel;
    public string Predeploy;
    public string Deploy;
    public string Lifetime;
    public string Destroy;
    public string Attack;
    public string Move;
    public string Idle;
    public string Damaged;

    public CFPTCreatureAnimationData(){
        Discard = string.Empty;
        Play = string.Empty;
        Cancel = string.Empty;
        Predeploy = string.Empty;
        Deploy = string.Empty;
        Lifetime = string.Empty;
        Destroy = string.Empty;
        Attack = string.Empty;
        Damaged = string.Empty;
    }
}

[System.Serializable]
public class CFPTCreatureData : DBData{
    
    public string CardId;
    public bool LoseHealthProggresively;
    public CFPTCreatureType Type;
    public CFPTCreatureAnimationData AnimationData;
    public float MoveSpeed;
    public float RotateSpeed;
    public float AttackRange;

    public CFPTCreatureData() : base(){
        CardId = string.Empty;
        LoseHealthProggresively = false;
        AnimationData = new CFPTCreatureAnimationData();
        MoveSpeed = 1f;
        RotateSpeed = 1f;
        // A range of zero or below makes IsTargetOnRange treat any existing target as in range, so
        // -1 means no range limit.
        AttackRange = -1f;
    }
}

[CreateAssetMenu(fileName = "CFPTCreaturesDB", menuName = "CFPTAssets/CFPTCreatureDB", order = 1)]
public class CFPTCreatureDB : DataBase<CFPTCreatureData>
{
}
