using System;
using UnityEngine;
using QuavaRix.StatsSystem;

/// <summary>
/// Shows a power-up's tutorial on its label the first time the power-up is met, and the glide tutorial.
/// </summary>
public class TutorialSystem : MonoBehaviour {

	public enum TutorialID {
		multiplier,
		magnet,
		armor,
		rockets,
		egg,
		headstart,
		ghosting,
		nitro
	}

	// The stat that remembers each tutorial was shown, in TutorialID order.
	private static readonly string[] shownStats = { "Tutorial_Multiplier", "Tutorial_Magnet", "Tutorial_Armor", "Tutorial_RocketJump", "Tutorial_Egg", "Tutorial_Headstart", "Tutorial_Ghosting", "Tutorial_Nitro" };

	public UILabel label;

	public static void showTutorial (TutorialID id) {
		string stat = shownStats[(int)id];
		if (PlayerStatistics.getValue(stat) != 0) return;
		PlayerStatistics.updateValue(stat, 1);
		show(Localization.Get(stat));
	}

	public static void showTutorial (string id) {
		showTutorial((TutorialID)Enum.Parse(typeof(TutorialID), id));
	}

	public static void showGlideTutorial () {
		show(Localization.Get("Tutorial_Glide"));
	}

	public static void hideGlideTutorial () {
		TutorialSystem system = FindObjectOfType<TutorialSystem>();
		if (system != null && system.label != null) NGUITools.SetActive(system.label.gameObject, false);
	}

	private static void show (string text) {
		Debug.Log("Tutorial: " + text);
		TutorialSystem system = FindObjectOfType<TutorialSystem>();
		if (system == null || system.label == null) return;
		system.label.text = text;
		NGUITools.SetActive(system.label.gameObject, true);
	}
}
