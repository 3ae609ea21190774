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
        string edited = bundled.Replace("cost=\"300\"", "cost=\"333\"");
        File.WriteAllText(saved, edited);
        Restart();
        Do("run 5");
        Assert.Equal(333, Om.getCurPriceSkin("2"));
        File.WriteAllText(saved, edited.Replace("<root ver=\"1\">", "<root ver=\"0\">"));
        Restart();
        Do("run 5");
        Assert.Equal(300, Om.getCurPriceSkin("2"));
        Assert.Equal(bundled, File.ReadAllText(saved));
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
        Assert.Equal(-1, om.getCurPriceSkin("3"));
        om.ObjectsSkins["2"].countSkill = om.ObjectsSkins["4"].countSkill = 1;
        Assert.Null(om.getRandomSkin());
        gc.levelMax = 9;
        Assert.Equal(new HashSet<string> { "1", "2", "3" }, Draws(() => om.getRandomItemBooster().id));
        gc.levelMax = 10;
        Assert.Contains("4", Draws(() => om.getRandomItemBooster().id));
        Assert.All(Enumerable.Range(0, 200).Select(_ => om.getRandomColorBall(new[] { "101", "102" }, 2, 2)), b => Assert.True(b.target_colors <= 2 && b.colors <= 2));
        Assert.Contains(om.getRandomColorBall(new[] { "999" }).type, om.ObjectsColorBalls.Keys);
    }
}
