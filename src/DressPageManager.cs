/*
 * Shows one dress-up page at a time and one of two tabs inside it, and swaps between the make-up
 * and dress-up sections. Each page has a matching button that stays hidden while that page is
 * open. ChangePage always resets the open page to Tab1.
 */
using UnityEngine;

public class DressPageManager : MonoBehaviour {
	Transform curPage;
	public GameObject[] pages,btns;
	public GameObject makeUpSection,dressUpSection;
	public GameObject[] buttonsSet1,buttonsSet2;

	public GameObject dressUpButton,makeupButton;
	// Use this for initialization
	void Start () {
		ChangePage("0");
		ChangeTab("1");
		dressUpButton.SetActive(false);
	}

	/// <summary>
	/// Takes the index as a string so UI events can pass it. It hides every page and shows every
	/// button before opening the chosen page, so pages and btns must be parallel arrays of equal
	/// length.
	/// </summary>
	public void ChangePage(string idS){
		int id = int.Parse(idS);
		for(int i=0;i<pages.Length;i++){
			pages[i].SetActive(false);
			btns[i].SetActive(true);
		}
		pages[id].SetActive(true);
		btns[id].SetActive(false);
		curPage = pages[id].transform;
	
		ChangeTab("1");
	}
	public void ChangeTab(string idS){
		curPage.FindChild("Tab"+idS).gameObject.SetActive(true);
		if(curPage.FindChild("Tab"+idS)!=null){

			// Only Tab1 and Tab2 exist. Passing "1" hides Tab2, and any other value hides Tab1.
			curPage.FindChild("Tab"+(idS=="1"?"2":"1")).gameObject.SetActive(false);
		}
	}

	public void ShowMakeUpSection(){
		ChangeTab("1");
		makeUpSection.SetActive(true);
		dressUpSection.SetActive(false);

		dressUpButton.SetActive(true);
		makeupButton.SetActive(false);
		pages[3].SetActive(true);
		btns[3].SetActive(false);

	}
	public void ShowDressUpSection(){
		makeUpSection.SetActive(false);
		dressUpSection.SetActive(true);

		makeupButton.SetActive(true);
		dressUpButton.SetActive(false);

		pages[0].SetActive(true);
		btns[0].SetActive(false);

		// Going through page 1 first closes page 3, which the make-up section opened. It ends with
		// page 0 open on Tab1.
		ChangePage("1");
		ChangePage("0");
	}
}
