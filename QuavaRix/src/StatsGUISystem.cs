/*
 * Builds a scrollable stats list from a text asset with one entry per line. A line starting with
 * "#" becomes a category header whose localization key is the rest of the line. Every other line
 * becomes a row with the localized stat name and its current PlayerStatistics value. Disabling the
 * component destroys all grid rows.
 */
using System.IO;
using UnityEngine;
using System;
using QuavaRix.StatsSystem;

public class StatsGUISystem : MonoBehaviour 
{
	public UIGrid statsGrid;
	public GameObject statPrefab;
	public GameObject categPrefab;
	public TextAsset StatsList;
	
	public void createList()
	{
		Transform Grid = statsGrid.transform;
		
		string dataAsString = null;
		string[] Items = null;
		if (StatsList != null) 
		{
			StringReader reader = new StringReader(StatsList.text);
			dataAsString = reader.ReadToEnd();
			// Line ends may be "\r\n"; the '\r' is dropped so that it stays out of the keys.
			Items = dataAsString.Replace("\r", string.Empty).Split("\n"[0]);
			 
			reader.Close();
		}
		
		int index = 0;
		
		foreach(var item in Items)
		{
			if(item.StartsWith("#")){
				
				string name = item.Substring(1);
				GameObject i = Instantiate(categPrefab) as GameObject;
				// Each instance is named by its position in the file, with headers and rows
				// counted together.
				i.name = index.ToString();
				
				Transform t = i.transform.GetChild(0);
				t.name = name;
				
				// The prefab's root, the parent of child 0, goes under the grid with its position
				// and scale reset.
				t.parent.parent = Grid;
				t.parent.localPosition = Vector3.zero;
				t.parent.localScale = new Vector3(1,1,1);
				
				t.GetChild(0).GetComponent<UILabel>().text = Localization.Get(name);
			}else{
				GameObject i = Instantiate(statPrefab) as GameObject;
				i.name = index.ToString();
				
				Transform t = i.transform.GetChild(0);
				t.name = item;
				
				t.parent.parent = Grid;
				t.parent.localPosition = Vector3.zero;
				t.parent.localScale = new Vector3(1,1,1);
				
				t.GetChild(0).GetComponent<UILabel>().text = Localization.Get(item);
				// "#,##0" rounds to a whole number with group separators, so 12345.6 shows as
				// "12,346"; an unknown key shows "-1".
				t.GetChild(1).GetComponent<UILabel>().text = PlayerStatistics.getValue(item).ToString("#,##0");
			}
			index++;
		}
		// Lays out the newly added children; it runs once after all lines are placed.
		statsGrid.Reposition();
		
	}
	
	void OnEnable() {
		
	}
	void OnDisable() {
		Transform Grid = statsGrid.transform;
		foreach(Transform child in Grid)
        {
            Destroy(child.gameObject);	
        }
	}
}
