/*
 * Sends a JSON request to a friends-score web service and hands the parsed reply to listeners as a
 * map from facebook id to score. Execute builds an InParameter from the ids stored by
 * SetPlayerIDs, the score and the friends list, serializes it with LitJson and starts the GetData
 * coroutine. GetData posts the JSON, waits for the reply, parses it into OutParameter, drops
 * invalid entries and raises OnExecuteCompletedEvent. Only the event carries the result, and the
 * ids must be set before any call that submits a score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;



/// <summary>
/// Friends board. Retrieves the scores stored on the server for a set of friends, and sends the player score along with the request
/// when one is given.
/// Invoke Execute with the player ids rather than calling SetPlayerIDs and Execute to make one call. The service answers with the
/// friends' facebook_id and score, or with an error.
/// </summary>
public class FriendsBoard : MonoBehaviour {

    #region My Service Client Parameters

    /// <summary>
    /// Request body serialized by LitJson; its field names become the JSON keys, so they must match
    /// what the service reads.
    /// </summary>
    private class InParameter
    {
        public string player_id;
        public string facebook_id;
        public int score;
        public List<string> friends;
    }

    /// <summary>
    /// One friend entry of the reply; an entry with an empty facebook_id or a negative score is
    /// dropped when results are built.
    /// </summary>
    private class ParameterElement
    {
        public string facebook_id = string.Empty;
        public int score;
    }

    /// <summary>
    /// Whole reply as parsed by LitJson; a non-empty error takes precedence over friends.
    /// </summary>
    private class OutParameter
    {
        public List<ParameterElement> friends;
        public string error = string.Empty;
    }

    #endregion My Service Client Parameters

    #region Data internal to this class

    /// <summary>
    /// Holds the dictionary only while a response is processed; it is reset to null at the end of
    /// GetData.
    /// </summary>
    private Dictionary<string, int> result;
    public delegate void ExecuteCompletedDelegate(Dictionary<string, int> result);

    #endregion Data internal to this class

    #region Data public to this class

    public event ExecuteCompletedDelegate OnExecuteCompletedEvent;



    #endregion Data public to this class

    #region Data exposed in inspector

    public string FriendsBoardServiceURL = "localhost:3000/friendsboard";

    #endregion Data exposed in inspector

    #region Internal Data

    /// <summary>
    /// Keeps the ids from SetPlayerIDs; score submissions write into this same object, so the last
    /// score and friends list stay in it between calls.
    /// </summary>
    private InParameter inParam = new InParameter();

    #endregion Internal Data

    /// <summary>
    /// Returns false and leaves the stored ids unchanged when playerID is null or empty.
    /// </summary>
    public bool SetPlayerIDs(string playerID, string facebookID = "")
    {
        if (string.IsNullOrEmpty(playerID))
            return false;

		inParam.player_id = playerID;
        inParam.facebook_id = facebookID;

        return true;
    }

    public void Execute(string playerID, int playerScore, List<string> friends, string facebookID = "")
    {
        // The bool from SetPlayerIDs is not checked here; Execute checks inParam.player_id itself.
        SetPlayerIDs(playerID, facebookID);
        Execute(friends, playerScore);
    }

    /// <summary>
    /// A playerScore of -1 means read only: a fresh InParameter with no ids and score 0 is sent,
    /// and a null friends list becomes an empty one. Any other score is a submission that needs ids
    /// from SetPlayerIDs and a non-null friends list.
    /// </summary>
    public void Execute(List<string> friends, int playerScore = -1)
    {
		print("Execute score Requestfor :" + (friends == null ? 0 : friends.Count) + " friends");

		bool doGet = false;
        // Plain reference to inParam, not a copy, so the score and friends written below are kept
        // for later calls.
        InParameter tmpInParam = inParam;

        if (playerScore == -1)
        {
            doGet = true;
            tmpInParam = new InParameter();
        }
        else
        {
            if (string.IsNullOrEmpty(inParam.player_id))
            {
                Debug.LogError("FriendsBoard:GetData - Error: You have not called SetPlayerIDs before a call to Execute, or you omitted the player score.");
                return;
            }

            tmpInParam.score = playerScore;
        }

        if (friends == null)
        {
			if (doGet)
			{
				tmpInParam.friends = new List<string>();
			}
			else
			{
				Debug.LogError("FriendsBoard:GetData - Error: You have not defined a list of facebook ids in your call to 'Execute'");
				return;
			}
        }
		else
		{
			tmpInParam.friends = friends;
		}

		string jsonString = JsonMapper.ToJson(tmpInParam);

		// The request runs asynchronously; results arrive only through OnExecuteCompletedEvent.
		StartCoroutine(GetData(jsonString));
    }


	/// <summary>
	/// Posts the JSON as form field "parameter" and yields until the reply arrives. Listeners get
	/// the filtered dictionary on success and null on a connection error; they are not called when
	/// the service reports an error or omits friends.
	/// </summary>
	IEnumerator GetData(string postParam)
    {
        WWWForm playerForm = new WWWForm();
        playerForm.AddField("parameter", postParam);
        WWW boardWWW = new WWW(FriendsBoardServiceURL, playerForm);

        yield return boardWWW;

        if (boardWWW.error == null)
        {
            Debug.Log("refreshStoreData - Received from Service: " + boardWWW.text);

            try
            {
                OutParameter incomingData = JsonMapper.ToObject<OutParameter>(boardWWW.text);

                if (!string.IsNullOrEmpty(incomingData.error))
                {
                    Debug.LogError("Service Error: " + incomingData.error);
                }
                else
                {
                    if (incomingData.friends == null)
                    {
                        Debug.Log("The service response did not include any friends.");
                    }
                    else
                    {
                        result = new Dictionary<string, int>();

                        foreach (ParameterElement element in incomingData.friends)
                        {
                            // Example: facebook_id "a" with score 120 is kept, while score -1 or
                            // an empty id is skipped.
                            if (!string.IsNullOrEmpty(element.facebook_id) && element.score > -1)
                            {
                                // A repeated facebook_id makes Add throw, which lands in the catch
                                // below.
                                result.Add(element.facebook_id, element.score);
                            }
                        }

                        if (OnExecuteCompletedEvent != null)
                            OnExecuteCompletedEvent(result);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("FriendsBoard:GetData - Error: The service response could not be parsed, it may not be a valid JSON string. \nDetails:" + ex.Message);
                // Here listeners receive whatever result holds: null if parsing failed, or only
                // the entries added before the failing one.
                if (OnExecuteCompletedEvent != null)
                    OnExecuteCompletedEvent(result);
            }
        }
        else
        {
            Debug.LogError("FriendsBoard:GetData - Error in connecting to the store service:" + boardWWW.error);
            if (OnExecuteCompletedEvent != null)
                OnExecuteCompletedEvent(null);
        }

        result = null;
    }

	// Use this for initialization
	void Start () 
    {
	}
}
