/*
 * These tests drive the scenery scene through its tiling, parallax, sky and ground objects and
 * check where pooled scenery pieces end up. Xs reads the sorted x positions under one parallax
 * parent, and the tests compare them with the tiling's left and right spawn reference points. The
 * camera is moved by hand, and host.Wait gives the scene time to update before positions are read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest
{
    /// <summary>
    /// Returns the x of every ParallaxPoolObject under the named parent in ascending order, so
    /// First is the leftmost piece and Last the rightmost. GameObject.Find returns null for an
    /// unknown name, so a missing parent fails the test here.
    /// </summary>
    static float[] Xs(string parent)
    {
        return GameObject.Find(parent).GetComponentsInChildren<ParallaxPoolObject>().Select(p => p.transform.position.x).OrderBy(x => x).ToArray();
    }

    [Fact]
    public void SceneryFillsKeepsFillingAndSwitchesStage()
    {
        TilingParallxing tiling = Find<TilingParallxing>();
        Assert.True(Xs("ParallaxParent_5").Length > 0);
        Assert.True(Xs("ParallaxParent_10").Length > 0);
        Assert.NotNull(Find<ChangeSky>().SkyMaterial.GetTexture("_MainTex"));

        Do("tap Play");
        Transform cam = Camera.main.transform;
        // Forty steps of one unit, with 0.2 s of waiting after each, move the camera 40 units
        // right. The near layer must then still reach within 6 of the right spawn edge, and its
        // leftmost piece must lie right of the left edge minus 6.
        for (int i = 0; i < 40; i++)
        {
            cam.position = cam.position + new Vector3(1, 0, 0);
            host.Wait(0.2f);
        }
        float[] near = Xs("ParallaxParent_5");
        Assert.True(near.Last() >= tiling.VectorPRefForSpawn.x - 6);
        Assert.True(near.First() > tiling.VectorNRefForSpawn.x - 6);

        // Switching to the City stage must put at least one piece from the Houses pool into the
        // near layer.
        tiling.ContinueView("City", string.Empty);
        host.Wait(0.5f);
        Assert.Contains(GameObject.Find("ParallaxParent_5").GetComponentsInChildren<ParallaxPoolObject>(), p => p.OriginObjectPool == "Houses");
        tiling.InitSkyAt("City", "Forest", 0.4f);
        Assert.Equal(0.4f, Find<ChangeSky>().SkyMaterial.GetFloat("_Fade"));
        // Empty IDs keep the current stage and its sky.
        tiling.InitSkyAt(string.Empty, string.Empty, 0.2f);
        tiling.InitFirstView(string.Empty, string.Empty);
        host.Wait(0.1f);
        Assert.Equal("City", tiling.CurrentID);
        Assert.Contains(GameObject.Find("ParallaxParent_5").GetComponentsInChildren<ParallaxPoolObject>(), p => p.OriginObjectPool == "Houses");
    }

    [Fact]
    public void FirstFillCoversTheLeftToTheRightSpawnEdge()
    {
        TilingParallxing tiling = Find<TilingParallxing>();
        float[] near = Xs("ParallaxParent_5");
        // The first piece must sit on the left spawn edge to three decimal places. Each gap
        // between neighbours must be between 3 and 6 inclusive: pieces at 0, 4 and 9 give gaps of
        // 4 and 5 and pass.
        Assert.Equal(tiling.VectorNRefForSpawn.x, near.First(), 3);
        Assert.True(near.Last() >= tiling.VectorPRefForSpawn.x - 6);
        Assert.True(near.Zip(near.Skip(1), (a, b) => b - a).All(gap => gap >= 3 && gap <= 6));
    }

    [Fact]
    public void LeftwardCameraStepMovesNoLayer()
    {
        ParallaxLogic parallax = Find<ParallaxLogic>();
        // Parallax is turned on first, so an unmoved layer after the leftward step comes from the
        // step's direction and not from a disabled component.
        parallax.CanParallax = true;
        Transform layer = GameObject.Find("ParallaxParent_5").transform;
        float before = layer.position.x;
        Transform cam = Camera.main.transform;
        cam.position = cam.position - new Vector3(2, 0, 0);
        host.Wait(0.5f);
        Assert.Equal(before, layer.position.x);
        cam.position = cam.position + new Vector3(2, 0, 0);
        host.Wait(0.1f);
        Assert.NotEqual(before, layer.position.x);
    }

    [Fact]
    public void GroundSpriteIsTiledLeftwards()
    {
        Find<RoadCrossing.RCGGameController>().StartSection.SetActive(true);
        GameObject ground = GameObject.Find("Ground");
        Assert.False(ground.GetComponent<SpriteRenderer>().enabled);
        // GetComponentsInChildren also returns the root's own renderer, and Skip(1) drops it.
        // Positions are rounded to two decimals so float noise cannot break the match. Three tiles
        // are expected at multiples of -3.96 to the left, plus one at 0.
        Assert.Equal(new[] { -3.96f, -7.92f, -11.88f, 0f }, ground.GetComponentsInChildren<SpriteRenderer>().Skip(1).Select(r => (float)System.Math.Round(r.transform.position.x, 2)).ToArray());
    }
}
