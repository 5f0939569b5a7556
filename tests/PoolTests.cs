/*
 * Tests of the object pools through ObjectManager: spawning, despawning and reusing pooled
 * objects, a pool set up in the inspector, PoolData's choice between coin and prop, the spawn
 * limit, a pool name that matches none, and the roulette helpers in TequilaUtils.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoolTests : SceneTest
{
    [Fact]
    public void PooledCoinIsSpawnedDespawnedAndReused()
    {
        PoolableObject coin = ObjectManager.Spawn("Coin", new Vector3(4, 1, 0), Quaternion.identity);
        Assert.True(coin.gameObject.activeSelf);
        Assert.Equal("Coin", coin.OriginObjectPool);
        Assert.Equal(4f, coin.transform.position.x);
        ObjectManager.Despawn(coin);
        Assert.False(coin.gameObject.activeSelf);
        // A despawned object is deactivated, and the next spawn from the same pool hands back that
        // same instance.
        Assert.Same(coin, ObjectManager.Spawn("Coin", Vector3.zero, Quaternion.identity));
        ObjectManager.DespawnAllObjectsFromPool("Coin");
        Assert.False(coin.gameObject.activeSelf);
        ObjectManager.DestroyPool("Coin");
        // One frame is waited so destruction completes before Unity's null check; a later spawn
        // from the removed pool returns null.
        host.Wait(1f / 60f);
        Assert.True(coin == null);
        Assert.Null(ObjectManager.Spawn("Coin", Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void InspectorPoolIsReadyAtAwake()
    {
        Assert.NotNull(ObjectManager.GetPool("Feather"));
        PoolableObject feather = ObjectManager.Spawn("Feather", Vector3.zero, Quaternion.identity);
        Assert.Equal("Feather(Clone)", feather.name);
    }

    [Fact]
    public void PoolDataSpawnsACoinOrAPropOnePixelUnitLower()
    {
        PoolData data = Find<PoolData>();
        // CoinProb 0 forces a prop, which is placed 0.16 lower with z set to 0 though 9 was
        // passed.
        data.CoinProb = 0;
        data.SpawnObject(new Vector3(2, 3, 9));
        PoolableObject prop = Object.FindObjectsOfType<PoolObjectSimple>().Single(p => p.OriginObjectPool == "AnimatedProp");
        Assert.Equal(new Vector3(2, 3 - 0.16f, 0), prop.transform.position);
    }

    [Fact]
    public void SpawnLimitGivesNullOnceReached()
    {
        // Five props spawn and the sixth returns null, so this pool stops at five live objects.
        for (int i = 0; i < 5; i++) Assert.NotNull(ObjectManager.Spawn("AnimatedProp", Vector3.zero, Quaternion.identity));
        Assert.Null(ObjectManager.Spawn("AnimatedProp", Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void DespawnOfAnObjectFromAnUnknownPoolLeavesItActive()
    {
        PoolableObject coin = ObjectManager.Spawn("Coin", Vector3.zero, Quaternion.identity);
        // With an origin name that matches no pool, Despawn leaves the object active.
        coin.OriginObjectPool = "Nowhere";
        ObjectManager.Despawn(coin);
        Assert.True(coin.gameObject.activeSelf);
    }

    [Fact]
    public void RouletteIsNormalisedAndFallsBackToTheFirstIndex()
    {
        // Each probability is divided by the sum 4, giving 0.25 and 0.75; with no weight anywhere
        // index 0 comes back, and with all weight on index 1 that index is picked.
        Assert.Equal(new[] { 0.25f, 0.75f }, TequilaUtils.CreateRouletteFromProbabilities(new[] { 1, 3 }));
        Assert.Equal(0, TequilaUtils.GetRandomIndexFromRoulette(new[] { 0f, 0f }));
        Assert.Equal(1, TequilaUtils.GetRandomIndexFromRoulette(new[] { 0f, 1f }));
    }
}
