using System;
using UnityEngine;

/// <summary>
/// A dialog with a title, a text and two buttons; a click answers "Select1" or "Select2" once to
/// whoever listens, then forgets the listeners.
/// </summary>
public class DialogSystem : MonoBehaviour {

	public static event Action<string> OnDialogClicked;

	public GameObject panel;
	public UILabel label;
	public UILabel button1;
	public UILabel button2;

	public static void Dialog (string title, string text, string b1, string b2) {
		Debug.Log("Dialog: " + title + " - " + text + " [" + b1 + "] [" + b2 + "]");
		DialogSystem system = FindObjectOfType<DialogSystem>();
		if (system == null) return;
		system.label.text = title + "\n" + text;
		system.button1.text = b1;
		system.button2.text = b2;
		NGUITools.SetActive(system.panel, true);
	}

	public void Select1 () {
		answer("Select1");
	}

	public void Select2 () {
		answer("Select2");
	}

	private void answer (string button) {
		NGUITools.SetActive(panel, false);
		Action<string> listeners = OnDialogClicked;
		OnDialogClicked = null;
		if (listeners != null) listeners(button);
	}
}
