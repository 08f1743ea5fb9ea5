/*
 * Shows the glide tutorial when an object named Ghost enters this trigger, then hides it on the
 * first frame that Ghost's ghostControler reports is_gliding equal to 1.
 */
using UnityEngine;

public class GlideTutorial : MonoBehaviour
{
		private bool tutorialActive;
		private ghostControler ghostcontroller;


		void Start ()
		{


		}
	
		// Update is called once per frame
		void Update ()
		{
				if (tutorialActive && ghostcontroller.is_gliding == 1) {
						TutorialSystem.hideGlideTutorial ();
						tutorialActive = false;
				}
		}




		void OnTriggerEnter (Collider other)
		{
				Debug.Log ("collided with" + other.name);
				if (other.name == "Ghost") {
						ghostcontroller = other.GetComponentInParent<ghostControler> ();
						TutorialSystem.showGlideTutorial ();
						tutorialActive = true;
				}
			
		}
	

}
