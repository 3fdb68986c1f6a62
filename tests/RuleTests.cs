/*
 * Tests the game's rules and helpers by value: the level growth curve, random draws over split and
 * inclusive ranges, the resource pool's limits and reloads, distance sorting, integer appending,
 * audio clip lookup, video ad rewards and the texture download cache. Each test starts from
 * TestEngine.Fresh. Those with random results seed UnityEngine.Random first, so they repeat.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void GrowthByLevelIsContinuousOnEachSideOfEachLevelBound()
    {
        TestEngine.Fresh();
        // With base 100 this gives 200 at level 10, 220 at 11, 400 at 20 and 420 at 21. That is 10
        // per level up to level 10, then 20 per level, a step that stays the same past 20, with no
        // jump at either bound.
        string grow = "10,0.1,20,0.2";
        Assert.Equal(200f, grow.CalculateValueGrowByCurrentLevel(10, 100f), 3);
        Assert.Equal(220f, grow.CalculateValueGrowByCurrentLevel(11, 100f), 3);
        Assert.Equal(400f, grow.CalculateValueGrowByCurrentLevel(20, 100f), 3);
        Assert.Equal(420f, grow.CalculateValueGrowByCurrentLevel(21, 100f), 3);
    }

    [Fact]
    public void RandomFromNotContinueRangesNeverFallsInTheGap()
    {
        TestEngine.Fresh();
        UnityEngine.Random.InitState(11);
        // Two ranges, [-2, -1] and [1, 2], with a gap between them. All 2000 draws with seed 11
        // must fall in one of them, and both ranges must be used.
        float[] draws = Enumerable.Range(0, 2000).Select(i => Extension.GetRandomFromNotContinueNum(-2f, -1f, 1f, 2f)).ToArray();
        Assert.All(draws, v => Assert.True((v >= -2f && v <= -1f) || (v >= 1f && v <= 2f), v.ToString()));
        Assert.Contains(draws, v => v < 0f);
        Assert.Contains(draws, v => v > 0f);
    }

    [Fact]
    public void EnemyDropCoinIncludesBothEndsAndNothingElse()
    {
        TestEngine.Fresh();
        EnemyManager enemies = new GameObject("enemies").AddComponent<EnemyManager>();
        UnityEngine.Random.InitState(5);
        // Both ends of "3,5" come up: 300 draws with seed 5 give exactly 3, 4 and 5.
        HashSet<int> seen = new HashSet<int>(Enumerable.Range(0, 300).Select(i => enemies.GetEnemyDropCoin("3,5")));
        Assert.Equal(new[] { 3, 4, 5 }, seen.OrderBy(n => n));
    }

    [Fact]
    public void ResourceManagerPoolsRespawnsByNameGrowsOnlyWhenAllowed()
    {
        TestEngine.Fresh();
        GameObject spark = new GameObject("Spark");
        Host.RegisterAsset("Spark", spark);
        // Spark holds two instances and cannot grow. Coin, made from the same prefab, holds one
        // and passes true, which lets it grow.
        UResourceManager.AddPoolItem(new UResourceItem("Effect", "Spark", spark, 2));
        UResourceManager.AddPoolItem(new UResourceItem("Drop", "Coin", spark, 1, true));
        int firstLoads = 0, secondLoads = 0;
        UResourceManager.StartLoad(null, () => firstLoads++);
        // Two frames finish the load.
        Host.Frame();
        Host.Frame();
        GameObject a = UResourceManager.Spawn("Effect", "Spark");
        GameObject b = UResourceManager.Spawn("Effect", "Spark");
        Assert.True(a.activeSelf && b.activeSelf && a != b);
        // With both Sparks out, a third request gives null.
        Assert.Null(UResourceManager.Spawn("Effect", "Spark"));
        // ReSpawn returns a to the pool inactive, and the next Spawn hands it back.
        UResourceManager.ReSpawn(a);
        Assert.False(a.activeSelf);
        Assert.Same(a, UResourceManager.Spawn("Effect", "Spark"));
        // Coin's single instance is exceeded without null: the second request makes a new object.
        GameObject c1 = UResourceManager.Spawn("Drop", "Coin");
        GameObject c2 = UResourceManager.Spawn("Drop", "Coin");
        Assert.True(c1 != null && c2 != null && c1 != c2 && c2.activeSelf);
        // An unknown name in a known group and an unknown group both give null.
        Assert.Null(UResourceManager.Spawn("Drop", "Gem"));
        Assert.Null(UResourceManager.Spawn("Nothing", "Coin"));
        // A single-callback load replaces the callbacks of the load before it.
        UResourceManager.StartLoad(null, () => secondLoads++);
        Host.Frame();
        // The first load's callback ran once and is not called again by the second load.
        Assert.Equal(new[] { 1, 1 }, new[] { firstLoads, secondLoads });
    }

    [Fact]
    public void SortArrayPutsTheNearestFirstEvenWhenSquaredDistancesDifferByLessThanOne()
    {
        TestEngine.Fresh();
        // Distances from the origin are 1, 0.5 and 0.9, squared 1, 0.25 and 0.81. Every pair
        // differs by less than one, so the order depends on fractional differences.
        Transform[] points = { new GameObject("far").transform, new GameObject("near").transform, new GameObject("mid").transform };
        points[0].position = new Vector3(1f, 0f, 0f);
        points[1].position = new Vector3(0.5f, 0f, 0f);
        points[2].position = new Vector3(0.9f, 0f, 0f);
        Extension.SortArray(points, Vector3.zero);
        Assert.Equal(new[] { "near", "mid", "far" }, points.Select(t => t.name));
    }

    [Fact]
    public void UStringBuilderAppendsZeroNegativesAndMinValue()
    {
        TestEngine.Fresh();
        UStringBuilder sb = new UStringBuilder(32);
        sb.Append(0);
        Assert.Equal("0", sb.ToString());
        sb.Clear();
        sb.Append(-42);
        Assert.Equal("-42", sb.ToString());
        sb.Clear();
        // int.MinValue is the edge case because negating it overflows int.
        sb.Append(int.MinValue);
        Assert.Equal("-2147483648", sb.ToString());
    }

    [Fact]
    public void MusicClipIndexPastEndGivesLastClipAndUnknownKeyGivesNull()
    {
        TestEngine.Fresh();
        MusicManager music = new GameObject("music").AddComponent<MusicManager>();
        // DropCoin holds coin1 then coin2. Index 5 is past the end and gives the last clip.
        Assert.Equal("coin1", music.GetAudioClip("DropCoin", 0).name);
        Assert.Equal("coin2", music.GetAudioClip("DropCoin", 5).name);
        Assert.Null(music.GetAudioClip("NoSuchKey", 0));
    }

    [Fact]
    public void ShowVideoRewardsOnlyOnSuccessAndOnce()
    {
        TestEngine.Fresh();
        Application.platform = RuntimePlatform.Android;
        int rewards = 0;
        // Each failing code in turn must leave the reward uncalled. Success then calls it exactly
        // once.
        foreach (AdPlayResultCode code in new[] { AdPlayResultCode.AdNotCompleted, AdPlayResultCode.EverydayMaxNumLimit, AdPlayResultCode.Failed })
        {
            GMGSDK.resultCode = code;
            IOSADManager.ShowVideo(PageID.结算界面_视频, () => rewards++);
            Assert.Equal(0, rewards);
        }
        GMGSDK.resultCode = AdPlayResultCode.Success;
        IOSADManager.ShowVideo(PageID.主界面_视频, () => rewards++);
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void TextureToolCachesDownloadOnDiskAndSkipsInactiveReceivers()
    {
        TestEngine.Fresh();
        string file = Path.Combine(Application.persistentDataPath, "logo.png");
        byte[] bytes = { 137, 80, 78, 71, 9, 8, 7 };
        File.WriteAllBytes(file, bytes);
        string url = "file://" + file;
        TextureReceiver first = new TextureReceiver();
        TextureTool.DownTexture(url, first);
        // The first request is answered later, not inside DownTexture.
        Assert.Empty(first.got);
        Host.Run(0.2f);
        Assert.Equal(bytes, first.got.Single().Value.EncodeToPNG());
        // The cache file is named by url.GetHashCode(). String hash codes can differ between
        // processes, but here the test computes it in the same process as the tool.
        Assert.Equal(bytes, File.ReadAllBytes(Application.persistentDataPath + "/ImageCache/" + url.GetHashCode()));
        // A texture already loaded is answered at once.
        TextureTool.DownTexture(url, first);
        Assert.Equal(2, first.got.Count);
        // With the source gone, a new TextureTool (as on the next launch) answers from the cache file.
        File.Delete(file);
        // Destroy takes effect at the end of a frame, so a frame runs before the next request
        // meets a new tool.
        Object.Destroy(GameObject.Find("TextureTool"));
        Host.Frame();
        TextureReceiver hidden = new TextureReceiver { active = false }, shown = new TextureReceiver();
        TextureTool.DownTexture(url, hidden);
        TextureTool.DownTexture(url, shown);
        Host.Run(0.2f);
        // The inactive receiver is skipped, and the active one gets one delivery with the same
        // bytes.
        Assert.Empty(hidden.got);
        Assert.Single(shown.got);
        Assert.Equal(bytes, shown.got[0].Value.EncodeToPNG());
    }
}
