/*
 * Serializable weighted card entry for a chest. It holds a card id and a weight, fills CardData
 * from the card manager on Init, and sorts by ascending weight.
 */
using System;
using UnityEngine;


#region

#endregion

[Serializable]
public class CFPTChestCardProbability : IComparable
{
    public string CardId;       //CardId
    public float CardWeight;    //Card Weight

    // Use this for initialization
    public CFPTChestCardProbability()
    {
        CardId = String.Empty;
        CardWeight = 0.0f;
        CardData = new CFPTCardData();
    }

    public CFPTCardData CardData { get; protected set; }


    public void Init()
    {
        // With an empty id, CardData keeps the blank default from the constructor.
        if (String.IsNullOrEmpty(CardId) == false)
        {
            CardData = Singleton<CFPTCardManagerImpl>.Instance.GetCardData(CardId);
        }
    }

    public int CompareTo(object obj)
    {
        // Null sorts before this entry, and a non-null object of another type throws
        // ArgumentException.
        if (obj == null) return 1;

        CFPTChestCardProbability otherCardProbability = obj as CFPTChestCardProbability;
        if (otherCardProbability != null)
        {
            return CardWeight.CompareTo(otherCardProbability.CardWeight);
        }
        else
            throw new ArgumentException("CardProbability is null");
    }
}
