/*
 * Shows the cards of one pack in a scrollable list and lets the player reorder them with four sort
 * buttons. UpdateData must run first: on its first call it loads the list template under
 * cardScrollParent and wires the buttons, then it keeps the pack and list and sorts them. Each
 * button click changes the shared sort mode or direction and re-sorts the stored list in place
 * before handing it to the list view. Card clicks in that list open a card info panel whose
 * actions go to the team page controller.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CardPackDownView : MonoBehaviour 
{
	public Transform cardScrollParent;

	// Card
	private TeamCardList cardListView;

	// Card Sort Mode
	public UIToggle cardSortToggle;
	public UIButton[] cardSortModeButton;
	private bool sortModeLoaded = false;
	/// <summary>
	/// Backing value for currentSortMode. It is read from PlayerPrefs on first access only and then
	/// cached, and it indexes four-entry arrays, so it must stay between 0 and 3.
	/// </summary>
	private int _currentSortMode = 0;
	public int currentSortMode
	{
		get
		{
			if(!sortModeLoaded)
			{
				int userID = PlayerController.GetInstance().GetSplayer().GetUserID();
				// The key is per user, so user 42 reads "team_sort_mode_42". A missing key gives
				// mode 0, sorting by stars.
				_currentSortMode = PlayerPrefs.GetInt("team_sort_mode_" + userID, 0);
				sortModeLoaded = true;
			}
			return _currentSortMode;
		}
		set
		{
			// Every assignment writes straight through to PlayerPrefs, so the choice survives this
			// panel being destroyed.
			_currentSortMode = value;
			int userID = PlayerController.GetInstance().GetSplayer().GetUserID();
			PlayerPrefs.SetInt("team_sort_mode_" + userID, value);
		}
	}
	private bool isAsc; // Not saved

	// Data
	private SCardPackData storedCardPack;
	private List<SUserCardData> storedCardList;

	// Main Methods
	public void LockPanel()
	{
		// Turns off every scroll view below this panel, not just the card list.
		UIScrollView[] scrollViews = GetComponentsInChildren<UIScrollView>();
		foreach (UIScrollView view in scrollViews)
		{
			view.enabled = false;
		}
	}

	public void Exit()
	{
		Destroy(gameObject);
	}

	public void UpdateData(SCardPackData cardPack, List<SUserCardData> cardList)
	{
		// If either argument is null, the view and the stored data stay unchanged.
		if(cardPack == null || cardList == null) return;

		// The list view and the sort buttons are created once; later calls only replace the stored
		// data and sort again.
		if(cardListView == null)
		{
			GameObject objCardListView = ResourceSystem.AddLoadLocalToParent(
				"Templates/CardBagPageTemplate",
				typeof(GameObject), cardScrollParent) as GameObject;
			cardListView = objCardListView.GetComponent<TeamCardList>();

			InitSortButtons();
		}

		storedCardPack = cardPack;
		storedCardList = cardList;

		// Here cardList is the same object as storedCardList, so the in-place sort is what
		// UpdateCards renders.
		SortCards(cardList);
	}

	/// <summary>
	/// Uses the width of each card's Star sprite as its star count, so a wider sprite means more
	/// stars. Only a strictly larger width replaces the pick, so the first of equal cards wins, and
	/// the result is null when the grid is empty or every width is 0.
	/// </summary>
	public Transform GetMaxStarCardTransform()
	{
		Transform gridTs = cardListView.grid.transform;
		int childCount = gridTs.childCount;

		// Find Max Width in Star (= Max Star Amount)
		Transform maxStarCardTs = null;
		int maxStar = 0;

		for(int i = 0; i < childCount; i++)
		{
			Transform currentTs = gridTs.GetChild(i);
			UISprite star = currentTs.FindChild("Star").GetComponent<UISprite>();

			if(star.width > maxStar)
			{
				maxStar = star.width;
				maxStarCardTs = currentTs;
			}
		}

		return maxStarCardTs;
	}

	// Sort
	private void InitSortButtons()
	{
		// Each build of the buttons restarts in the ascending direction, whatever was chosen
		// before.
		isAsc = true;

		Quaternion ascRotation = Quaternion.identity;
		// A half turn about the z axis, which flips the arrow for the descending direction.
		Quaternion descRotation = new Quaternion(0f, 0f, -1f, 0f);

		Transform[] arrowTs = new Transform[4];
		Transform[] checkMarks = new Transform[4];
		for(int i = 0; i < 4; i++)
		{
			arrowTs[i] = cardSortModeButton[i].transform.FindChild("Arrow");
			checkMarks[i] = cardSortModeButton[i].transform.FindChild("Checkmark");
		}
		// Shows the saved mode's checkmark. This needs at least four buttons, each with Arrow and
		// Checkmark children.
		checkMarks[currentSortMode].gameObject.SetActive(true);

		for(int i = 0; i < 4; i++)
		{
			UIButton button = cardSortModeButton[i];
			// In a C# for loop, all closures share one loop variable, so each delegate captures
			// its own string copy of the index.
			string iStr = i.ToString();
			
			List<EventDelegate> evList = new List<EventDelegate>();
			evList.Add(new EventDelegate(delegate()
			{
				// Clicking the active mode flips the direction. Clicking another mode resets the
				// old arrow, moves the checkmark and saves the new mode, which starts ascending.
				int index = int.Parse(iStr);
				
				// Sort state change
				if(currentSortMode == index)
				{
					isAsc = !isAsc;
					arrowTs[index].localRotation = (isAsc)? ascRotation : descRotation;
					checkMarks[index].gameObject.SetActive(true);
				}
				else
				{
					arrowTs[currentSortMode].localRotation = ascRotation;
					isAsc = true;
					checkMarks[index].gameObject.SetActive(true);
					checkMarks[currentSortMode].gameObject.SetActive(false);
					currentSortMode = index;
				}
				
				SortCards(storedCardList);
			}));
			
			// Replaces any earlier onClick list instead of adding to it.
			button.onClick = evList;
		}
	}

	private void SortCards(List<SUserCardData> cardlist)
	{
		Comparison<SUserCardData>[] comp = new Comparison<SUserCardData>[] {
			SortByStars,		// Stars
			SortByLevel,		// Level
			SortByDate,			// Get Date
			SortByRace,			// Race
		};

		// The mode picks a comparer from the array: 0 stars, 1 level, 2 date, 3 race.
		cardlist.Sort(comp[currentSortMode]);

		// The controllers are fetched once per sort and captured by the click delegate.
		TeamController controller = ControllerManager.GetInstance().GetCurrentUIController() as TeamController;
		TeamPageController0 pageController = ControllerManager.GetInstance().GetCurrentPageController() as TeamPageController0;
		cardListView.UpdateCards(storedCardPack, storedCardList, delegate(object obj){
			CardRender render = obj as CardRender;
			object data = render.data;
			
			CardDataWithMoreInfo realData = data as CardDataWithMoreInfo;
			SUserCardData card = realData.cardD;
			
			CardInfoView cardView = CardInfoView.ShowCardInfoInTeamPage(card, controller.allEquips, realData.isInCardGroup, this.transform.parent, 30);
			pageController.currentCardView = cardView;
			
			cardView.SetEvents(delegate() { // Upgrade
				pageController.UpgradeCard(card, null);
			}, delegate() { // Switch
				pageController.CardSwitch(card, null);
			}, delegate() { // Strength
				pageController.CardStrength(card);
			}, delegate(object obj2) { // Skill Upgrade
				pageController.UpgradeSkill(card, obj2, null);
			});
		});
	}

	/// <summary>
	/// With isAsc true, a higher star count sorts first because the method returns -1. Ties then
	/// fall to level and to UserCardID, both highest first in either direction.
	/// </summary>
	private int SortByStars(SUserCardData a, SUserCardData b)
	{
		SNewCardDefaultData dataA = DefaultDataManager.Instance.GetNewDefaultCard(a.CardID);
		SNewCardDefaultData dataB = DefaultDataManager.Instance.GetNewDefaultCard(b.CardID);

		// Star
		if(dataA.star > dataB.star) return isAsc? -1 : 1;
		if(dataA.star < dataB.star) return isAsc? 1 : -1;

		// Level (Descending)
		if(a.Level > b.Level) return -1;
		if(a.Level < b.Level) return 1;

		// Date (Descending)
		if(a.UserCardID > b.UserCardID) return -1;
		return 1;
	}

	/// <summary>
	/// Level and then star both follow isAsc; only the final UserCardID tie-break always puts the
	/// highest first.
	/// </summary>
	private int SortByLevel(SUserCardData a, SUserCardData b)
	{
		SNewCardDefaultData dataA = DefaultDataManager.Instance.GetNewDefaultCard(a.CardID);
		SNewCardDefaultData dataB = DefaultDataManager.Instance.GetNewDefaultCard(b.CardID);
		
		// Level
		if(a.Level > b.Level) return isAsc? -1 : 1;
		if(a.Level < b.Level) return isAsc? 1 : -1;
		
		// Star (DSC)
		if(dataA.star > dataB.star) return isAsc? -1 : 1;
		if(dataA.star < dataB.star) return isAsc? 1 : -1;
		
		// Date (Descending)
		if(a.UserCardID > b.UserCardID) return -1;
		return 1;
	}

	/// <summary>
	/// Uses UserCardID in place of a date. With isAsc true the largest ID comes first, and equal
	/// IDs return 0.
	/// </summary>
	private int SortByDate(SUserCardData a, SUserCardData b)
	{
		// Date (Descending)
		if(a.UserCardID > b.UserCardID) return isAsc? -1 : 1;
		if(a.UserCardID == b.UserCardID) return 0;
		return isAsc ? 1 : -1;
	}

	/// <summary>
	/// Race and then star follow isAsc; the level and UserCardID tie-breaks always put the highest
	/// first.
	/// </summary>
	private int SortByRace(SUserCardData a, SUserCardData b)
	{
		SNewCardDefaultData dataA = DefaultDataManager.Instance.GetNewDefaultCard(a.CardID);
		SNewCardDefaultData dataB = DefaultDataManager.Instance.GetNewDefaultCard(b.CardID);
		
		// Race
		if(dataA.race > dataB.race) return isAsc? -1 : 1;
		if(dataA.race < dataB.race) return isAsc? 1 : -1;
		
		// Star
		if(dataA.star > dataB.star) return isAsc? -1 : 1;
		if(dataA.star < dataB.star) return isAsc? 1 : -1;
		
		// Level (Descending)
		if(a.Level > b.Level) return -1;
		if(a.Level < b.Level) return 1;
		
		// Date (Descending)
		if(a.UserCardID > b.UserCardID) return -1;
		return 1;
	}
}
