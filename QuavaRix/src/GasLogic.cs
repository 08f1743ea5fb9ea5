/*
 * Plays the gas can tweens and sound, then raises the pump meter by 0.1 every tenth of a second
 * until it is full.
 */
using UnityEngine;
using System.Collections;

public class GasLogic : MonoBehaviour
{
	public UISprite gasPumpMeter;
	public TweenAlpha canAlpha;
	public TweenScale canScale;
	
	public void startGasFill() 
	{
		canAlpha.PlayForward();
		canScale.PlayForward();
		StartCoroutine(addGas());
	}
	
	IEnumerator addGas()
	{
		AudioSystem.PlaySound("gasFill", 0.5f);
		while(gasPumpMeter.fillAmount < 1)
		{
			gasPumpMeter.fillAmount += 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
