using UnityEngine;
using System;
using QuavaRix.StatsSystem;

public class bonusLogic : MonoBehaviour {

	/// <summary>
	/// разные бонусы - один из них будет выбран в случайных местах, в том числе
	/// лайк/подписаться/понравиться
	/// </summary>
	public GameObject[] bonuses;

	/// <summary>
	/// шансы бонусов. Сумма = 100
	/// </summary>
	public int[] chances;

	public HQSystem HQSystem;

	void OnSpawned(){
		RandomBonus();
	}

	public void RandomBonus(){
		// Picks 0 to 99, each bonus owning the range [running sum, running sum + chance); if
		// chances total under 100, some rolls show no bonus.
		int _rand = UnityEngine.Random.Range(0,100);
		int _inAdd = 0;
		foreach (GameObject _b in bonuses) {
			NGUITools.SetActive(_b,false);
		}
		// chances must be at least as long as bonuses, or the loop throws.
		for (int i=0; i<bonuses.Length; i++) {
			int _chance = _inAdd+chances[i];
			if (_rand>=_inAdd && _rand<_chance) {
				NGUITools.SetActive(bonuses[i],true);
	            print(bonuses[i].name);

				#region SOCIAL STATS
                switch(bonuses[i].name){
				case "Rate" :
					break;
				case "Follow" :
					break;
				case "Like" :
					break;
				}
				#endregion
			}
			_inAdd=_chance;
		}
	}
}
