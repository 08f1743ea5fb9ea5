/*
 * Drives a FriendsBoard for manual testing. Start adds the component, subscribes to its event, and
 * sets the ids, the URL and a two-id friends list. Each left click submits a slightly higher
 * score, and the returned scores are logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Test_FriendsBoard : MonoBehaviour 
{
	public string FriendsBoardServiceURL = "http://friendsboard.example:80/friendsboard";
	private FriendsBoard gameBoard;
	private int bestScoreSoFar = 250;
	private List<string> myfriends = new List<string>();

	void Start()
	{
        gameBoard = gameObject.AddComponent<FriendsBoard>();
	    gameBoard.OnExecuteCompletedEvent += HandleGameBoardOnExecuteCompletedEvent;
		gameBoard.SetPlayerIDs("PlayerOne", "PlayerOneOnFacebook");
		gameBoard.FriendsBoardServiceURL = FriendsBoardServiceURL;
        myfriends.Add("PlayerOneOnFacebook");
        myfriends.Add("PlayerTwoOnFacebook");
	}

    void HandleGameBoardOnExecuteCompletedEvent(Dictionary<string, int> result)
    {
        PrintResults(result);
    }
	void OnDestroy()
    {
        // Unsubscribes so the handler is not called after this component is gone.
        gameBoard.OnExecuteCompletedEvent -= HandleGameBoardOnExecuteCompletedEvent;
    }
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
            // Random.Range with ints excludes the upper bound, so each click adds 1 to 9.
            bestScoreSoFar += Random.Range(1, 10);
            gameBoard.Execute(myfriends, bestScoreSoFar);
		}
		
	}

    /// <summary>
    /// Get boardRanking results. This Dictionary will contain the other players' ids and their existing scores.
    /// 
    /// This function is used for testing in this component only, but can be used exactly as copied here.
    /// </summary>
    /// <param name="friendScores">Friend scores.</param>

	private void PrintResults(Dictionary<string, int> friendScores)
    {
        // FriendsBoard can send null, for example after a connection error.
        if (friendScores == null)
        {
            Debug.LogError("Error - No results have been sent");
            return;
        }

        Debug.Log("FriendBoard scores (order index - facebook id - score):");

        int i = 1;
        foreach (KeyValuePair<string, int> item in friendScores)
        {
            Debug.Log(i + " - " + item.Key + " - " + item.Value);
            i++;
        }
    }
}
