/*
 * Shows and hides the armor effect and keeps the ghost controller's armored flag in step with it:
 * 1 while armor is up, and 0 after it is lost or runs out.
 */
using UnityEngine;
using QuavaRix.StatsSystem;

public class ArmorScript : MonoBehaviour {

	public GameObject Character;
	public ghostControler Ghost;
	public GameObject Armor;
	public UISprite armorTimer;

	public void armorPressed () {
		Armor.transform.FindChild("Armor1").gameObject.SetActive(true);
		Armor.transform.FindChild("Armor2").gameObject.SetActive(true);
		Armor.transform.FindChild("ArmorL").gameObject.SetActive(true);
		Armor.transform.FindChild("ArmorR").gameObject.SetActive(true);
		Armor.animation.Play("ArmorAnimationIn");
		Ghost.armored = 1;
	}

	public void armorLost() {
		// A hit adds 1 to a run statistic before the flag is cleared; expiry through armorEndTime
		// records nothing.
		PlayerStatistics.updateValue("Run_ArmorWithoutCrash", 1.0f, true);
		Ghost.armored = 0;
		Armor.animation.Play("ArmorAnimationLost");
	}

	public void armorEndTime() {
		// On expiry the timer sprite is left almost empty and the loss sound plays.
		armorTimer.fillAmount = 0.02f;
		Ghost.armored = 0;
		Armor.animation.Play("ArmorAnimationLost");
		AudioSystem.PlaySound("armorLost");
	}
}
