/*
 * Lists the cards the player has not found yet: ids come from the card manager, and one inventory
 * card widget is created per id. Widgets are placed in row layouts of four, and the title is shown
 * only when at least one card exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTUICardsNotFoundController : CFPTUIInventoryCardsController {

	#region Public fields
	public RectTransform TitleTransform;
	public RectTransform CardsLayoutPrefab;
	public CFPTUIInventoryCardController InventoryCardControllerPrefab;
	#endregion

	#region Protected methods
	protected override void LoadControllers()
	{
		base.LoadControllers();
		if(PlayerData!=null)
		{
			// The ids must be gathered before widgets are created, because InstantiateCards builds
			// only from cardIds.
			GetCardsIds();
			InstantiateCards();
		}
	}

	protected override void GetCardsIds()
	{
		base.GetCardsIds();
		// The base id list is replaced entirely by the ids of cards not found.
		cardIds = GetAllCardsNotFound();
	}

	public override void InstantiateCards()
	{
		base.InstantiateCards();
		// Old widgets are cleared first so repeated builds do not stack rows.
		CleanCards();
		if(this.cardIds!=null&&this.cardIds.Count>0)
		{
			int i = 0;
			Cards = new List<CFPTUIInventoryCardController>();
			RectTransform layout = null;
			foreach(string cardId in this.cardIds)
			{
				if(layout==null)
				{
					layout = Instantiate(CardsLayoutPrefab,this.transform);
				}
				// i counts cards in the current row. At 4, a new layout starts and i resets, so 9
				// ids give rows of 4, 4 and 1.
				if(i < 4)
				{
					CFPTUIInventoryCardController card = Instantiate(InventoryCardControllerPrefab,layout.transform);
					Cards.Add(card);
					i++;
				}else{
					i = 0;
					layout=Instantiate(CardsLayoutPrefab,this.transform);
					CFPTUIInventoryCardController card = Instantiate(InventoryCardControllerPrefab,layout.transform);
					Cards.Add(card);
					i++;
				}
			}
			InitializeCards();
		}
	}

	public override void Refresh()
	{
		base.Refresh();
		if(TitleTransform!=null)
		{
			// With no cards the title is hidden along with the empty list.
			TitleTransform.gameObject.SetActive(Cards!=null&&Cards.Count>0);
		}
	}

	protected List<string> GetAllCardsNotFound()
	{
		// Stays null, not an empty list, when the manager returns no cards; entries that are null
		// or have no Id are skipped.
		List<string> cardsIds = null;
		List<CFPTCardData> cards = Singleton<CFPTCardManagerImpl>.Instance.GetCardsNotFound();
		if(cards!=null&&cards.Count>0)
		{
			cardsIds = new List<string>();
			foreach(CFPTCardData card in cards)
			{
				if(card!=null&&!string.IsNullOrEmpty(card.Id))
				{
					cardsIds.Add(card.Id);
				}
			}
		}
		return cardsIds;
	}
	#endregion
}
