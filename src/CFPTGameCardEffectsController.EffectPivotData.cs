/*
 * Serializable pairing of an effect target id and an actor pivot id with a pivot GameObject.
 */
using UnityEngine;

public partial class CFPTGameCardEffectsController : MonoBehaviour
{
    [System.Serializable]
    public class CFPTEffectPivotData
    {
        public CFPTEffectTargetId  TargetId;
        public CFPTActorPivotId  PivotId;
        public GameObject      Pivot;
    }
}
