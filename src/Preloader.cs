/*
 * At startup, picks one of five languages from the system language, falling back to English, and
 * stores its index. It then parses the item XML and the chosen language's level XML into static
 * lists, and loads the intro scene three seconds later. Items are grouped into one dictionary per
 * top-level category, keyed by name, and levels are numbered in document order. Store setup, both
 * parses and the star count refresh run in that order before the scene change.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// Handler for other game manager
/// </summary>
public class Preloader : MonoBehaviour
{
	/// <summary>
	/// Start always overwrites this field, so any value set in the inspector is replaced.
	/// </summary>
	public AllLanguages currentLanguage;
	
	public TextAsset itemData;
	public TextAsset levelDataEnglish;
	public TextAsset levelDataFrench;
	public TextAsset levelDataItalian;
	public TextAsset levelDataGerman;
	public TextAsset levelDataSpanish;
	
	public enum AllLanguages { English, French,Italian,German,Spanish };
	
	

	/// <summary>
	/// Handler upon Start up
	/// </summary>
	private void Start(){
		// The stored index follows the AllLanguages order: English 0, French 1, Italian 2, German
		// 3, Spanish 4. Each branch saves immediately.
		if(Application.systemLanguage == SystemLanguage.English){
			currentLanguage = AllLanguages.English;
			PlayerPrefs.SetInt("Language",0);
			PlayerPrefs.Save();
		}else if(Application.systemLanguage == SystemLanguage.French){
			currentLanguage = AllLanguages.French;
			PlayerPrefs.SetInt("Language",1);
			PlayerPrefs.Save();
		}else if(Application.systemLanguage == SystemLanguage.Italian){
			currentLanguage = AllLanguages.Italian;
			PlayerPrefs.SetInt("Language",2);
			PlayerPrefs.Save();
		}else if(Application.systemLanguage == SystemLanguage.German){
			currentLanguage = AllLanguages.German;
			PlayerPrefs.SetInt("Language",3);
			PlayerPrefs.Save();
		}else if(Application.systemLanguage == SystemLanguage.Spanish){
			currentLanguage = AllLanguages.Spanish;
			PlayerPrefs.SetInt("Language",4);
			PlayerPrefs.Save();
		}else{
			currentLanguage = AllLanguages.English;
			PlayerPrefs.SetInt("Language",0);
			PlayerPrefs.Save();
		}
		StoreManager.Init();
		ParseItemData();
		ParseLevelData();
		StarCount.RefreshCount();
		StartCoroutine(LoadIntro());
	}
	
	/// <summary>
	/// Loads the intro into game
	/// </summary>
	private IEnumerator LoadIntro(){
		yield return new WaitForSeconds(3f);
		Application.LoadLevel("Intro");
	}
	
	/// <summary>
	/// Parse item information
	/// </summary>
	private void ParseItemData(){
		// The expected layout is a root element whose children are categories, each holding named
		// items. Within an item, child 0 carries the image path value, child 1 the thumbnail
		// value, child 2 an optional x/y/z position, and children from 3 onward are sub-items with
		// path and x/y/z.
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(itemData.text);
		ItemData.items = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,ItemData>>();
		for (int  i = 0; i < doc.ChildNodes[0].ChildNodes.Count; i++) {
			XmlNode temp = doc.ChildNodes[0].ChildNodes[i];
			System.Collections.Generic.Dictionary<string,ItemData> tempDict = new System.Collections.Generic.Dictionary<string, ItemData>();
			ItemData.items.Add(tempDict);
			foreach(XmlNode child in temp.ChildNodes){
				ItemData item = new ItemData();
				item.thumbPath = child.ChildNodes[1].Attributes["value"].Value;
				// For the category at index 1, only the thumbnail and any sub-items are read; no
				// image path or position is taken.
				if(i != 1){
					item.imgPath = child.ChildNodes[0].Attributes["value"].Value;
					if(child.ChildNodes.Count >= 3){
						// The invariant culture makes "0.5" parse the same way whatever the device
						// locale is.
						item.position.x = float.Parse(child.ChildNodes[2].Attributes["x"].Value, System.Globalization.CultureInfo.InvariantCulture);
						item.position.y = float.Parse(child.ChildNodes[2].Attributes["y"].Value, System.Globalization.CultureInfo.InvariantCulture);
						item.position.z = float.Parse(child.ChildNodes[2].Attributes["z"].Value, System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				// Sub-items start at child 3, so more than three children are needed. For example,
				// five children give two sub-items, from children 3 and 4.
				if(child.ChildNodes.Count > 3){
					 
					item.subItems = new System.Collections.Generic.List<ItemData>();
					for (int  j = 3; j < child.ChildNodes.Count; j++) {
						ItemData tempItem = new ItemData();
						tempItem.imgPath = child.ChildNodes[j].Attributes["path"].Value;
						tempItem.position.x = float.Parse(child.ChildNodes[j].Attributes["x"].Value, System.Globalization.CultureInfo.InvariantCulture);
						tempItem.position.y = float.Parse(child.ChildNodes[j].Attributes["y"].Value, System.Globalization.CultureInfo.InvariantCulture);
						tempItem.position.z = float.Parse(child.ChildNodes[j].Attributes["z"].Value, System.Globalization.CultureInfo.InvariantCulture);
						item.subItems.Add(tempItem);
					}
				}
				// Dictionary.Add throws if a name appears twice within one category.
				tempDict.Add(child.Attributes["name"].Value,item);
			}
		}
	}
	
	/// <summary>
	/// Parse level information
	/// </summary>
	private void ParseLevelData(){
		XmlDocument doc = new XmlDocument();
		if(currentLanguage == AllLanguages.English){
		doc.LoadXml(levelDataEnglish.text);
		}else if(currentLanguage == AllLanguages.French){
			doc.LoadXml(levelDataFrench.text);
		}else if(currentLanguage == AllLanguages.Italian){
			doc.LoadXml(levelDataItalian.text);
		}else if(currentLanguage == AllLanguages.German){
			doc.LoadXml(levelDataGerman.text);
		}else if(currentLanguage == AllLanguages.Spanish){
			doc.LoadXml(levelDataSpanish.text);
		}
		LevelData.levels = new System.Collections.Generic.List<LevelData>();
		
		// GetElementsByTagName finds level elements at any depth, in document order.
		XmlNodeList parentNode = doc.GetElementsByTagName("level");
		foreach (XmlNode level in parentNode) {
			LevelData item = new LevelData();
			// Name, hint and description come from child elements 0, 1 and 2 by position, not by
			// tag name.
			item.levelName = level.ChildNodes[0].InnerText;
			item.hint = level.ChildNodes[1].InnerText;
			item.description = level.ChildNodes[2].InnerText;
			
			// The index is zero-based, so the third level parsed gets 2.
			item.levelIndex = LevelData.levels.Count;
			
			item.star1Score = int.Parse(level.Attributes["star1"].Value);
			item.star2Score = int.Parse(level.Attributes["star2"].Value);
			item.guideChar = int.Parse(level.Attributes["guidechar"].Value);
			item.posNum = int.Parse(level.Attributes["pos"].Value);
			
			// The id lists are comma-separated. "a,b" gives two ids, and an empty attribute gives
			// one empty string.
			item.itemIds = level.Attributes["items"].Value.Split(',');
			item.hairIds = level.Attributes["hair"].Value.Split(',');
			
			LevelData.levels.Add(item);
		}
	}
}
