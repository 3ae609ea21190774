/*
 * Checks the catalogue that ObjectsManager reads from objects.xml. It covers when the bundled copy
 * is written to the save folder and when a saved copy is kept, and that wall and ball entries
 * agree with the wall prefabs and with each other. It also checks how random picks follow
 * levelMax, skill counts and filters. Om is a property, so each read looks the manager up again,
 * and the test uses it after Restart. Draws gathers the distinct results of 200 calls, so a set
 * equality means exactly those values came up.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CatalogueTests : Play
{
    static ObjectsManager Om => Find<ObjectsManager>("ObjectsManager");

    [Fact]
    public void AFirstLaunchCopiesTheCatalogueAndALaterOneReplacesTheCopyOnlyForAHigherBundledVer()
    {
        string saved = Path.Combine(save, "objects.xml");
        string bundled = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "objects.xml"));
        Do("run 5");
        Assert.Equal(bundled, File.ReadAllText(saved));
        Assert.Equal(new[] { "0", "1", "2", "3", "4" }, Om.ObjectsLocations.Keys.OrderBy(k => k));
        Assert.Equal(300, Om.getCurPriceSkin("2"));
        // A saved copy with the same ver is kept even when edited, so the price of skin 2 reads
        // 333 after a restart.
        string edited = bundled.Replace("cost=\"300\"", "cost=\"333\"");
        File.WriteAllText(saved, edited);
        Restart();
        Do("run 5");
        Assert.Equal(333, Om.getCurPriceSkin("2"));
        // Saved ver 1 is below the bundled ver 2, so the next launch overwrites the copy: the
        // price is back at 300 and the file equals the bundled one.
        File.WriteAllText(saved, edited.Replace("<root ver=\"2\">", "<root ver=\"1\">"));
        Restart();
        Do("run 5");
        Assert.Equal(300, Om.getCurPriceSkin("2"));
        Assert.Equal(bundled, File.ReadAllText(saved));
    }

    // a wall's colour slots hold the ball's first target colours (cycled with ign, others drawn at random), shuffled: a
    // wall that names every slot holds them all, and the hero leaves a ball set with a colour of its last column
    [Fact]
    public void EveryWallFillsItsPrefabAndEveryBallSetEndsInAColourOfEachWallThatMayFollow()
    {
        Do("run 5");
        ObjectsManager om = Om;
        ObjectPool walls = Resources.Load<GameObject>("GameSpawners/BlockWalls/BlockWalls_0").GetComponent<ObjectPool>();
        foreach (NorvoraObjectBlocks set in om.ObjectsBlocks.Values)
        {
            foreach (NorvoraObjectBlock lob in set.list_block)
            {
                Transform prefab = walls.startupPools.First(p => p.prefab.name == "WallBlock_0_" + lob.type).prefab.transform;
                // Enumerating a Transform yields its direct children, so only top-level Block_
                // children count.
                int blocks = prefab.Cast<Transform>().Count(t => t.name.StartsWith("Block_"));
                Assert.True(lob.count_wall == blocks && lob.data_colors.Length >= blocks, "set " + set.id + ": " + lob.data_colors);
            }
            // Each colour character minus '0' gives a slot number, so "10" gives slots 1 and 0;
            // only the first count_wall characters of a block are taken.
            var named = set.list_block.SelectMany(b => b.data_colors.Take(b.count_wall).Select(c => c - '0')).Concat(set.list_teleport.Select(t => t.data_color));
            Assert.All(Enumerable.Range(0, set.count_colors), slot => Assert.Contains(slot, named));
        }
        foreach (NorvoraObjectColorBall ball in om.ObjectsColorBalls.Values.SelectMany(t => t.dict_colorsBalls.Values))
            foreach (NorvoraObjectBlocks set in om.ObjectsBlocks.Values.Where(s => s.is_bls_ignore || s.count_colors >= ball.target_colors))
                Assert.True(ball.colors_by_column.Last().Any(c => c - '0' < System.Math.Min(set.count_colors, ball.target_colors)), "ball " + ball.id + ", wall set " + set.id);

        // inner blocks show or hide each separator, the last one too
        NorvoraObjectBlock outer = new NorvoraObjectBlock(201, 2, 2, 0, 0, false, false, ModeMove.None, 0, 0, 0, 0, 0, "", "");
        for (int i = 0; i < 2; i++)
            outer.list_inner.Add(new NorvoraObjectBlock(0, 2, 1, 0, 0, false, false, ModeMove.None, 0, 0, 0, 0, 0, "0", "10"));
        WallController wall = Object.Instantiate(walls.startupPools.First(p => p.prefab.name == "WallBlock_0_201").prefab, null).GetComponent<WallController>();
        wall.InitTypesWall(outer);
        Assert.True(wall.transform.Find("Separator_1").gameObject.activeSelf);
        Assert.False(wall.transform.Find("Separator_2").gameObject.activeSelf);

        // puzzles whose numbers run together are all kept
        NorvoraObjectColorBalls balls = new NorvoraObjectColorBalls("101", 1);
        balls.Add(new NorvoraObjectColorBall("1", "101", 1, new[] { 1 }, 1, 1, 11, new[] { "0" }));
        // The two balls differ only by swapping 1 and 11 between two number arguments, which read
        // the same once joined, yet both entries stay.
        balls.Add(new NorvoraObjectColorBall("2", "101", 1, new[] { 1 }, 11, 1, 1, new[] { "0" }));
        Assert.Equal(2, balls.dict_colorsBalls.Count);
    }

    static HashSet<string> Draws(System.Func<string> draw)
    {
        return new HashSet<string>(Enumerable.Range(0, 200).Select(_ => draw()));
    }

    [Fact]
    public void LookUpsFollowUnlockLevelsBoughtSkillsAndLimits()
    {
        Do("run 5");
        ObjectsManager om = Om;
        Assert.Equal(new HashSet<string> { "2", "3" }, Draws(() => om.getRandomSkin().id));
        gc.levelMax = 20;
        Assert.Contains("4", Draws(() => om.getRandomSkin().id));
        om.ObjectsSkins["3"].countSkill = 3;
        // The test expects price -1 for a skin whose skill count is 3.
        Assert.Equal(-1, om.getCurPriceSkin("3"));
        om.ObjectsSkins["2"].countSkill = om.ObjectsSkins["4"].countSkill = 1;
        // With skills set on skins 2, 3 and 4, no skin is left to draw and null comes back.
        Assert.Null(om.getRandomSkin());
        gc.levelMax = 9;
        Assert.Equal(new HashSet<string> { "1", "2", "3" }, Draws(() => om.getRandomItemBooster().id));
        gc.levelMax = 10;
        Assert.Contains("4", Draws(() => om.getRandomItemBooster().id));
        Assert.All(Enumerable.Range(0, 200).Select(_ => om.getRandomColorBall(new[] { "101", "102" }, 2, 2)), b => Assert.True(b.target_colors <= 2 && b.colors <= 2));
        Assert.Contains(om.getRandomColorBall(new[] { "999" }).type, om.ObjectsColorBalls.Keys);
    }
}
