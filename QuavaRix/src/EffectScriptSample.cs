/*
 * Unity effect behaviour whose lifecycle, physics and gizmo callbacks all have empty bodies.
 */
using UnityEngine;

public class EffectScriptSample : NcEffectBehaviour
{
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	void FixedUpdate()
	{
	}

	public void LateUpdate()
	{
	}
	
	void OnDrawGizmos()
	{
	}
}
