/*
 * Each time the object is enabled, fills three labels: best score, the Friends_Playing count, and
 * the best score's percentile from socialPlatform with a percent sign.
 */
using UnityEngine;
using QuavaRix.StatsSystem;

public class bestStatsTruck : MonoBehaviour 
{
	#region UI CONTROL
	public UILabel bestscore;
	public UILabel friends;
	public UILabel worlddom;

	void OnEnable(){
		updateInfo();
	}

	
	void updateInfo(){
		double _bestScore = PlayerStatistics.getValue("Best_Score");
		bestscore.text = _bestScore.ToString();	
		friends.text = PlayerStatistics.getValue("Friends_Playing").ToString();
		worlddom.text = socialPlatform.Percentile(_bestScore)+"%";
	}

	#endregion UI CONTROL
}
