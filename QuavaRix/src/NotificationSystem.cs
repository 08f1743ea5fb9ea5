/*
 * Static calls turn their arguments into text lines and queue them. Update, on whichever instance
 * is running, shows one line at a time on its label for two seconds and then hides it. The queue
 * is static, so lines added before any instance exists wait until one updates. shownFor is -1
 * while nothing is shown and counts up from 0 while a line is up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows splashes and notifications on its label, one at a time, in the order they came.
/// </summary>
public class NotificationSystem : MonoBehaviour {

	public class Notification {
		public enum type {
			info,
			warning
		}
	}

	public UILabel label;

	private const float showSeconds = 2;

	private static Queue<string> queue = new Queue<string>();
	private float shownFor = -1;

	/// <summary>
	/// Builds "title amount text", leaving out a zero amount and a null or empty text. For example,
	/// ("Coins", 5, "") gives "Coins 5".
	/// </summary>
	public static void addSplash (string title, int amount, string text, string icon = "") {
		string line = title;
		if (amount != 0) line += " " + amount;
		if (!string.IsNullOrEmpty(text)) line += " " + text;
		queue.Enqueue(line);
	}

	public static void addNotificationToQueue (int id, Notification.type kind, string title, string text, bool important = false) {
		queue.Enqueue(title + ": " + text);
	}

	/// <summary>
	/// Hides the one shown now.
	/// </summary>
	public static void rewindAward () {
		// Only the first instance found is hidden. The queue is left as it is, so the next line
		// shows on that instance's next Update.
		NotificationSystem system = FindObjectOfType<NotificationSystem>();
		if (system != null) system.hide();
	}

	void Update () {
		if (shownFor >= 0)
		{
			shownFor += Time.deltaTime;
			// The frame that reaches two seconds only hides the line, so the next queued line
			// appears one frame later.
			if (shownFor >= showSeconds) hide();
			return;
		}
		if (queue.Count == 0) return;

		string line = queue.Dequeue();
		Debug.Log("Notification: " + line);
		if (label != null)
		{
			label.text = line;
			NGUITools.SetActive(label.gameObject, true);
		}
		shownFor = 0;
	}

	private void hide () {
		shownFor = -1;
		if (label != null) NGUITools.SetActive(label.gameObject, false);
	}
}
