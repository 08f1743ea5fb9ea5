/*
 * Shows upcoming distance markers (friends, quests, achievements, best score) on a vertical line
 * as the player advances. Markers wait in MarkersList, sorted by ascending distance, and
 * popNewMarker moves the nearest one into ActiveMarkersList with a spawned icon under MarkersLine.
 * Each frame, drawMarkers places the active icons relative to WorldMovement.Distance and pops the
 * next marker when one comes close. It drops a street object for friends and removes passed
 * markers with a splash. AddFriendMarkers and AddMarker fill the queue, and resetMarkerSystem
 * clears everything between runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QuavaRix.StatsSystem;
using LitJson;
using UnityEngine;

public class MarkersSystem : MonoBehaviour
{
	public HUDControl HUD;
	public WorldMovement CharacterMovement;
    public Transform MarkersLine;
    public ParticleSystem particles;
    
    public enum markerType
	{
		achievement,
		questChallenge,
		friend,
		
		best
	}
    
	/// <summary>
	/// Distance is the world distance at which the marker is reached; marked and leftposition make
	/// the drop and the pop happen once each.
	/// </summary>
	private class Marker
	{
		public markerType MarkerType;
		public int Distance;
		public GameObject sprite;
		public GameObject streetMarker;
        public bool marked = false;
        public string id = string.Empty;
        public bool leftposition = false;
		public Marker(){}
		
		public Marker(markerType MarkerType, int Distance, GameObject sprite = null)
		{
			this.MarkerType = MarkerType;
			this.Distance = Distance;
			this.sprite = sprite;
		}
	}
	
	/// <summary>
	/// Markers on screen, in the order they were popped.
	/// </summary>
	private List<Marker> ActiveMarkersList = new List<Marker>();
	/// <summary>
	/// Queue of markers not yet shown; every add re-sorts it by ascending Distance, so index 0 is
	/// the nearest.
	/// </summary>
	private List<Marker> MarkersList = new List<Marker>();
    public GameObject FBMarker;
    public GameObject FBIconMarker;
    public GameObject QuestIconMarker;
    public GameObject AchievIconMarker;
    public GameObject BestIconMarker;
	
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Destroys only the objects of active markers; queued markers have no objects yet.
	/// </summary>
	public void resetMarkerSystem()
	{
		foreach(Marker m in ActiveMarkersList)
		{
			Destroy(m.sprite);	
			Destroy(m.streetMarker);
		}
		ActiveMarkersList.Clear();
		MarkersList.Clear();
		
	}
	
	/// <summary>
	/// Moves the nearest queued marker onscreen: it spawns the icon for the marker's type under
	/// MarkersLine, adds the marker to the active list, re-sorts depths, then removes it from the
	/// queue.
	/// </summary>
	public void popNewMarker()
	{
		if(MarkersList.Count == 0)
			return;
		
		Marker newMarker = MarkersList[0];
		
		GameObject spriteGO = null;
		
		if(newMarker.MarkerType == markerType.friend)//FB
		{
			spriteGO = Instantiate(FBIconMarker) as GameObject;
		}
		else if(newMarker.MarkerType == markerType.questChallenge)//Quest
		{
			spriteGO = Instantiate(QuestIconMarker) as GameObject;
		}
		else if(newMarker.MarkerType == markerType.achievement)//Achievement
		{
			spriteGO = Instantiate(AchievIconMarker) as GameObject;
		}
		else if(newMarker.MarkerType == markerType.best)//Best
		{
			spriteGO = Instantiate(BestIconMarker) as GameObject;
		}
		spriteGO.name = "Marker" + ActiveMarkersList.Count;
		spriteGO.transform.localScale = Vector3.zero;
		spriteGO.transform.parent = MarkersLine;
		spriteGO.transform.localPosition = Vector3.zero;
		
		newMarker.sprite = spriteGO;
		
		ActiveMarkersList.Add(newMarker);
		
		sortDepths();
		
		spriteGO.transform.localScale = Vector3.one;
		
        // Friend markers also load the friend's portrait from their id.
        if(newMarker.MarkerType== markerType.friend) 
        {
		  StartCoroutine(popFriendPortrait(newMarker));
        }
        
		
		MarkersList.RemoveAt(0);

	}
	
	/// <summary>
	/// Reads the "markers" array; only friend entries beyond the stored best score are queued.
	/// </summary>
	private void parseMarkersJSON(string json)
	{
		JsonData itemData = JsonMapper.ToObject(json);
		
		float distanceBest = PlayerStatistics.getValue("Best_Score");
		
		for(int i = 0; i < itemData["markers"].Count ; i ++)//parce each marker available on data
		{
			Marker tempMarker = parseMarker(itemData["markers"][i] );
			
			if(tempMarker.Distance > distanceBest && tempMarker.MarkerType == markerType.friend)//Add only friend markers beyond the best score
			{
				MarkersList.Add(tempMarker);
			}
		}
		
		MarkersList = sortList(MarkersList);
	}
	
	private List<Marker> sortList(List<Marker> list)
	{
		return list.OrderBy(o=>o.Distance).ToList();
	}
	
	private Marker parseMarker(JsonData _marker )
	{
		Marker newMarker = new Marker();
		
		markerType tempMarkerType = markerType.friend;
		
		// Unknown types fall back to friend.
		switch(_marker["type"].ToString())
		{
			case "friend":
				tempMarkerType = markerType.friend;
				break;
			case "quest":
				tempMarkerType = markerType.questChallenge;
				break;
			case "achievement":
				tempMarkerType = markerType.achievement;
				break;
		}
		
		newMarker.id = (string)_marker["id"];
		newMarker.MarkerType = tempMarkerType;
		newMarker.Distance = (int)_marker["score"];
		
		
		return newMarker;
	}
	
	/// <summary>
	/// Each sprite's depth is adjusted by a falling amount, from Count for the first popped down to
	/// 1 for the last.
	/// </summary>
	private void sortDepths()
	{
		int depth = ActiveMarkersList.Count;
		foreach(Marker m in ActiveMarkersList)
		{
			NGUITools.AdjustDepth(m.sprite, depth);
			depth --;
		}
	}
	
	void Update () 
	{
		if(ActiveMarkersList.Count == 0)
			return;
		
		drawMarkers();
	}


	private void drawMarkers()
	{
		List<Marker> RemoveList = new List<Marker>();
		// Iterates a copy because popNewMarker adds to ActiveMarkersList during the loop, and
		// changing a list while enumerating it throws.
		List<Marker> AllMarkers = new List<Marker>(ActiveMarkersList);
        int level = WorldMovement.userLevel;
		foreach(Marker am in AllMarkers)
		{
			float dist = am.Distance - WorldMovement.Distance;
            // Maps the 500*level look-ahead onto 420 units of the line: at level 2, elementHeight
            // is 0.42, so dist 1000 gives y 0, dist 500 gives -210 and dist 0 gives -420.
            float elementHeight = 420f/(500f*level);
			if(dist <= 500*WorldMovement.userLevel)
			{
				am.sprite.transform.localPosition = new Vector3(0, dist*elementHeight - 420, 0);
			}
			
			// Within 480*level the next queued marker is popped, once per marker, so markers
			// appear in a chain as each one nears.
			if(dist < 480*level && !am.leftposition)
			{
                am.leftposition = true;//just like a flag ,so we keep popping until we are left the first one.
				popNewMarker();//keep sorting markers
			
			}
			// Within 40*level the marker is dropped once; only friend markers spawn a street
			// object.
			if(dist < 40*level && !am.marked)
			{
                am.marked = true;
				drop(am);
			}
            
            
			// Markers the player has passed are removed after the loop, each with a splash for its
			// type.
			if(am.Distance < WorldMovement.Distance)
			{
				RemoveList.Add(am);
			}
		}
		
		if(RemoveList.Count > 0)//Someone passed player distance,so remove from list
		{
			foreach(Marker rm in RemoveList)
			{
				Remove(rm);
				if(rm.MarkerType == markerType.friend)
				{
					
					NotificationSystem.addSplash(Localization.Get("friendsquash"), 0, string.Empty, "friendPulvBadge");
					PlayerStatistics.updateValue("Run_FriendsPulverized", 1, true);
				}
				else if(rm.MarkerType == markerType.best)
				{
					NotificationSystem.addSplash(Localization.Get("bestscore"), 0, string.Empty, "bestscore2_marker");
				}
				else if(rm.MarkerType == markerType.achievement)
				{
					NotificationSystem.addSplash(Localization.Get("achievcomplete"), 0, string.Empty, string.Empty);
				}
			}
		}
		
	}
	
	IEnumerator rewindBadge()
	{
		yield return new WaitForSeconds(2.5f);
		NotificationSystem.rewindAward();
	}
	
	IEnumerator popFriendPortrait(Marker _marker )
    {
        // Expects the icon's first child to be the portrait and that child's first child to carry
        // the UITexture; the portrait scales up only after the image is set.
        GameObject friendportrait = _marker.sprite.transform.GetChild(0).gameObject;
        UITexture texture = friendportrait.transform.GetChild(0).GetComponent<UITexture>();
        String FacebookId = _marker.id;
        
        yield return StartCoroutine(SocialNetworkingSystem.setFBImageOnTexture(FacebookId, texture));
        iTween.ScaleTo(friendportrait, iTween.Hash("scale", new Vector3(1,1,1), "easetype", "easeOutElastic", "time", 1.0f, "delay", 0.2f));
    }
    
	/// <summary>
	/// Queues one friend marker per leaderboard entry, except the player's own, at that friend's
	/// score; does nothing when there is no leaderboard.
	/// </summary>
	public void AddFriendMarkers()
	{
		List<SocialNetworkingSystem.FBEntry> list = SocialNetworkingSystem.FriendsLeaderboard;
		if(list == null)
            return;
        foreach(SocialNetworkingSystem.FBEntry friend in list)
		{
			if(friend.fbid != SocialNetworkingSystem.fbID)
			{
				Marker tempMarker = new Marker(markerType.friend, friend.score, null);
                tempMarker.id = friend.fbid;
				MarkersList.Add(tempMarker);
			}
		}
		
		MarkersList = sortList(MarkersList);
	}
	
	public void AddMarker(markerType type, int score)
	{
		Marker newMarker = new Marker(type, score, null);
		// Only one best marker is kept: an existing queued one is moved to the new score instead
		// of adding another.
		if(type == markerType.best)
		{
			Marker exists = null;
			foreach(Marker marker in MarkersList)
			{
				if(marker.MarkerType == type)
					exists = marker;
			}
			
			if(exists != null)
				exists.Distance = score;
			else
				MarkersList.Add(newMarker);
		}
		else
		{
			MarkersList.Add(newMarker);
		}
		
		MarkersList = sortList(MarkersList);
	}
	
	private void Remove(Marker marker)
	{
		ActiveMarkersList.Remove(marker);
		// Shrinks the icon over 0.5 s, then iTween calls destroyMarker by name on this object with
		// the marker, so renaming destroyMarker breaks cleanup.
		iTween.ScaleTo(marker.sprite, iTween.Hash("scale", Vector3.zero, "easetype", "easeInBack", "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "destroyMarker", "oncompleteparams", marker));
	}
	
	private void destroyMarker(Marker marker)
	{
		Destroy(marker.sprite);
		Destroy(marker.streetMarker);
	}
	
	private void drop(Marker marker)
	{
		if(marker.MarkerType == markerType.friend)
		{
			GameObject spriteGO = Instantiate(FBMarker) as GameObject;
			marker.streetMarker = spriteGO;
			spriteGO.rigidbody.isKinematic = true;
			// The z offset works out to 40 ahead of the character; kinematic is switched off after
			// placing so physics moves it from there.
			spriteGO.transform.position = new Vector3(0,10, CharacterMovement.Character.position.z + (40*WorldMovement.userLevel)/WorldMovement.userLevel);
			spriteGO.rigidbody.isKinematic = false;
		}
	}
}
