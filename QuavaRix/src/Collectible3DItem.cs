/*
 * Picks one of several collectible objects at random, weighted by percents, and shows it in play
 * mode. When RandomSpawn chooses an item, it enables that item's first child renderer and its
 * collider, renames this object after it, and turns on the "Light" child. In the editor, Update
 * keeps percents the same length as collectiblesList and totalling 100. OnSpawned hides child
 * meshes and then rolls again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Collectible3DItem : MonoBehaviour {

	public GameObject[] collectiblesList;
	public int[] percents;
	private int[] tempPers;
	public int chancesSum;
	private GameObject ActiveCollectible = null;
	private GameObject LightAnim = null;
	
	void Start ()
	{
		LightAnim = transform.Find("Light").gameObject;
		if (Application.isPlaying)
			RandomSpawn();
	}

	void RandomSpawn()
	{
		if (ActiveCollectible) {
			ActiveCollectible.transform.GetChild(0).renderer.enabled = false;
			ActiveCollectible.collider.enabled = false;
		}
		
		if(LightAnim != null)
		{
			LightAnim.SetActive(false);
		}

		// Random.Range with ints excludes the max, so roll is 0..99; each item owns the band
		// [sumLast, sum), e.g. percents {30,70} gives 0..29 and 30..99.
		int roll = Random.Range(0, 100);
		int sumLast = 0;
		int sum = 0;
		for (int loop = 0; loop < collectiblesList.Length; loop++) {
			sum = sumLast + percents[loop];
			if (roll >= sumLast && roll < sum) {
				ActiveCollectible = collectiblesList[loop];
				ActiveCollectible.transform.GetChild(0).renderer.enabled = true;
				ActiveCollectible.collider.enabled = true;
				gameObject.name = ActiveCollectible.name;
				if(LightAnim != null)
				{
					LightAnim.SetActive(true);
				}
			}
			
			sumLast = sum;
		}
	}

	void Update ()
	{
		if (Application.isPlaying == false) {
			// When the list length changes in the editor, the old weights are kept in tempPers so
			// that calculatePercents can reuse positive weights for slots that still exist.
			if (percents.Length != collectiblesList.Length) {
				tempPers = null;
				tempPers = percents;
				percents = new int[collectiblesList.Length];
				
				calculatePercents();
			}

			// chancesSum is recomputed every editor frame, so it also reflects weights edited by
			// hand, which need not total 100.
			chancesSum = 0;
			for (int loop = 0; loop < collectiblesList.Length; loop++) {
				chancesSum += percents[loop];
			}
		}
	}

	void calculatePercents ()
	{
		if (collectiblesList.Length == 0)
			return;
		
		// Integer division: with 3 items aveSum is 33, and the loops below make up the missing 1.
		int aveSum = 100 / collectiblesList.Length;
		int sumTemp = 0;
		for (int loop = 0; loop < percents.Length; loop++) {
			if (tempPers != null && tempPers.Length - 1 >= loop) {
				if (tempPers [loop] > 0) {
					percents [loop] = tempPers [loop];
					sumTemp += percents[loop];
				}
				else {
					percents [loop] = aveSum;
					sumTemp += percents[loop];
				}
			}
			else {
				percents [loop] = aveSum;
				sumTemp += percents[loop];
			}
		}
		
		int temp = 0;
		// Any surplus or shortfall is spread one unit at a time, round-robin from index 0. For
		// example, 33,33,33 becomes 34,33,33.
		while (sumTemp > 100) {
			percents [temp]--;
			sumTemp--;
			temp++;
			if (temp > percents.Length - 1)
				temp = 0;
		}
		
		temp = 0;
		while (sumTemp < 100) {
			percents [temp]++;
			sumTemp++;
			temp++;
			if (temp > percents.Length - 1)
				temp = 0;
		}
	}
	
	void OnSpawned ()
	{
		if(Application.isPlaying)
		{
			MeshRenderer[] meshrenderers = GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer mes in meshrenderers)
			{
				// Every child mesh except the one named "LightAnimed" is hidden before RandomSpawn
				// re-enables the chosen item.
				if(mes.gameObject.name != "LightAnimed")
				{
					mes.enabled = false;
				}
			}
			RandomSpawn();
		}	
	}
}
