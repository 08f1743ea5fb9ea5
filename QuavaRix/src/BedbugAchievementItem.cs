/*
 * Holds the inspector references for one achievement row: progress text and fill bar, title,
 * description, done marker and claim reward display.
 */
using UnityEngine;

public class BedbugAchievementItem : MonoBehaviour {
	
	public GameObject progressGO;
	public UILabel progressLabel;
	public UILabel achievementTitleLabel;
	public UILabel achievementDescriptionLabel;
	public GameObject doneGO;
	
	public GameObject claimGO;
	public UISprite claimIcon;
	public UILabel claimRewardQuantity;
	public UISprite FillBar;
}
