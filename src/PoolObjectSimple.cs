/*
 * Pooled object whose spawn and despawn hooks do nothing.
 */
using UnityEngine;

public class PoolObjectSimple : PoolableObject 
{
	public override void OnSpawn(bool isFirstTime)
	{
	}
	
	public override void OnDespawn()
	{
	}
}
