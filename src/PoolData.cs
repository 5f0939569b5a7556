/*
 * Registers object pools at startup and spawns a randomly chosen coin or animated prop at a given
 * position. Awake creates a pool for each configured entry that has a spawnable prefab and indexes
 * the MyPool entries by pool ID; SpawnObject draws between the coin and animated-prop pools using
 * their weights.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolData : Singleton<PoolData> 
{
	public List<ObjectPoolData> MyPool;
	public ObjectPoolData CoinPool;
	public ObjectPoolData AccornPool;

	public ObjectPoolData AnimatedPropPool;

	public int CoinProb;
	public int AnimatedPropProb;

	public Dictionary<string, ObjectPoolData> DicPool = new Dictionary<string, ObjectPoolData>();

	void Awake()
	{
		if(CoinPool.OM_GameOSpawnable != null)
		{
			ObjectManager.CreatePool(CoinPool);
		}
		if(AccornPool.OM_GameOSpawnable != null)
		{
			ObjectManager.CreatePool(AccornPool);
		}
		if(AnimatedPropPool.OM_GameOSpawnable != null)
		{
			ObjectManager.CreatePool(AnimatedPropPool);
		}

		foreach(ObjectPoolData PoolEntry in MyPool)
		{
			if(PoolEntry.OM_GameOSpawnable != null)
			{
				ObjectManager.CreatePool(PoolEntry);
			}
			// Entries are indexed even without a prefab; on a duplicate ID the first entry is
			// kept.
			if(!DicPool.ContainsKey(PoolEntry.OM_strPoolId))
			{
				DicPool.Add(PoolEntry.OM_strPoolId, PoolEntry);
			}
		}
	}

	public void SpawnObject(Vector3 posToSpawn)
	{
		//Aquí se hace random del objeto según las probabilidades

		//2 es el número de tipos que tenemos
		int[] Probabilities = new int[2];
		Probabilities[0] = CoinProb;
		Probabilities[1] = AnimatedPropProb;

		float[] Roulette = TequilaUtils.CreateRouletteFromProbabilities(Probabilities);
		int IDUnitToCreate = TequilaUtils.GetRandomIndexFromRoulette(Roulette);
		
		// Indices other than 0 and 1 spawn nothing.
		switch(IDUnitToCreate)
		{
		case 0:
			ObjectManager.Spawn(CoinPool.OM_strPoolId, posToSpawn, Quaternion.identity);
			break;
		case 1:
			//Se consigue el pixel de donde se encuentra
			Vector2 PointToCheck = new Vector2(posToSpawn.x, posToSpawn.y);
			// The prop is moved one pixel unit down and its z set to 0 before spawning.
			Vector2 NewVectorGet = SetPointInPixel(PointToCheck, new Vector2(0f, -1f));
			posToSpawn = new Vector3(NewVectorGet.x, NewVectorGet.y, 0f);
			ObjectManager.Spawn(AnimatedPropPool.OM_strPoolId, posToSpawn, Quaternion.identity);
			break;
		}
	}

	private Vector2 SetPointInPixel(Vector2 PointToCheck, Vector2 PointGet)
	{
		float XFinalPixelUnit = GameManager.Instance.XFinalPixelUnit;
		float YFinalPixelUnit = GameManager.Instance.YFinalPixelUnit;

		// Only the sign of each PointGet component matters: (0,-1) from (3,2) with a Y unit of
		// 0.01 gives (3,1.99), while a zero component leaves that axis unchanged.
		Vector3 PointSet = PointToCheck;
		//El point get determinará si el suelo tiene que cambiar o no de altura
		if(PointGet.x > 0f)
		{
			PointSet.x += XFinalPixelUnit;
		}
		else if(PointGet.x < 0f)
		{
			PointSet.x -= XFinalPixelUnit;
		}
		if(PointGet.y > 0f)
		{
			PointSet.y += YFinalPixelUnit;
		}
		else if(PointGet.y < 0f)
		{
			PointSet.y -= YFinalPixelUnit;
		}
		
		return PointSet;
	}
}
