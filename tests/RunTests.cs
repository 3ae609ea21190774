/*
 * Puts the hero into single pieces of a running level and checks what each one does: lava, colour
 * balls and walls, teleports, bonus coins, stage edges and portals. RunFrom saves a level and a
 * best for world 0, restarts, and starts a run there through level select. Touch moves an object
 * just ahead of the hero and runs two frames so they meet. IntoLava moves the next lava gap ahead
 * of the hero, and Ahead picks the matching component with the lowest x. Results come from
 * controller flags, saved prefs and the command output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : Play
{
    static HeroController Hc => gc.Hero.GetComponent<HeroController>();

    // a run from a saved level of world 0 through the level select, started with a tap
    void RunFrom(int level, int best = 0)
    {
        // Prefs are changed before Restart so the new start reads them.
        gc.PM.isFirstestStartGame = false;
        gc.PM.setLevelMax(0, best);
        gc.PM.setSaveLevels(0, level);
        Restart();
        Do("run 60", "press MenuManager.goToSelectLevelFromMainMenu", "run 60", "click MenuScenes/SceneSelectLevel/ScrollLine/Viewport/Content/Level_0_" + level,
            "press MenuManager.SelectLevelGame", "run 100", "tap", "run 5");
    }

    // brings an object of the running level onto the hero
    string Touch(Component c)
    {
        // 0.2 units ahead at the hero's height, close enough to collide within the two frames run.
        c.transform.position = gc.Hero.transform.position + new Vector3(0.2f, 0, 0);
        return Do("run 2");
    }

    // lays the next lava gap at the floor line just ahead of the hero, who runs into it
    string IntoLava()
    {
        // More than 1 unit ahead, so a gap the hero is already over is not chosen.
        Transform lava = Ahead<Transform>(t => t.CompareTag("Lava") && t.position.x > gc.Hero.transform.position.x + 1);
        lava.position = new Vector3(gc.Hero.transform.position.x + 1.6f, lava.position.y, 0);
        return Do("run 5");
    }

    static T Ahead<T>(System.Func<T, bool> ok = null) where T : Component
    {
        // First throws when nothing matches.
        return Host.All<T>().Where(c => ok == null || ok(c))
            .OrderBy(c => c.transform.position.x).First();
    }

    [Fact]
    public void TapStartsTheRunThatPassesAndScoresALevel()
    {
        // The first tap closes the message, so the game is still before its start and the next
        // stage shows 2.
        string o = Do("run 60", "tap", "run 40");
        Assert.True(gc.isPreStartGame);
        Assert.Contains("Stages/Stage(Clone)#2/Text: 2", Host.Screen());
        o += Do("tap", "run 45", "tap");
        Assert.False(gc.isPreStartGame);
        // Up to 150 frames for the level to pass.
        for (int i = 0; i < 30 && gc.curLevel == 0; i++)
            o += Do("run 5");
        Assert.Contains("sound: play FXLevelPass", o);
        Assert.Equal(1, gc.curLevel);
        Assert.Equal(1, gc.PM.getLevelMax(0));
        Assert.True(gc.ScoreM.current_score > 0);
        Assert.False(gc.isGameOver);
    }

    [Fact]
    public void LavaEndsTheRunUnlessIgnored()
    {
        RunFrom(19);
        gc.isLavaIgnore = true;
        // The x of the first lava gap ahead. low tracks the lowest y the hero reaches, starting
        // from 0.
        float gap = Ahead<Transform>(t => t.CompareTag("Lava") && t.position.x > gc.Hero.transform.position.x).position.x, low = 0;
        for (int i = 0; i < 100 && gc.Hero.transform.position.x < gap + 1.5f; i++)
        {
            Do("run 2");
            low = Mathf.Min(low, gc.Hero.transform.position.y);
        }
        // With lava ignored, the hero crosses the gap, dipping to -3.5, and keeps running.
        Assert.InRange(gc.Hero.transform.position.x, gap + 1.5f, gap + 2.5f);
        Assert.Equal(-3.5f, low, 0.01f);
        Assert.False(gc.isGameOver);
        gc.isLavaIgnore = false;
        string o = IntoLava();
        Assert.True(gc.isGameOver);
        Assert.Contains("achievement ACHIEVEMENT_FIRST_DEATH_IN_LAVA_ID", o);
    }

    [Fact]
    public void BallGivesItsColourAndWallsOfItPassOthersEndTheRun()
    {
        RunFrom(19);
        ColorsController cc = Ahead<ColorsController>();
        // A child ball of a valid colour, 0 or above, that differs from the hero's, so touching it
        // changes the hero's colour.
        Transform ball = cc.transform.Cast<Transform>().First(b => cc.getTypeColor(b) >= 0 && cc.getTypeColor(b) != Hc.currentTypeColor);
        int colour = cc.getTypeColor(ball);
        Touch(ball);
        Assert.Equal(colour, Hc.currentTypeColor);
        Assert.False(ball.gameObject.activeSelf);
        Touch(Ahead<WallBlock>(w => w.CompareTag("Wall") && w.type_color == colour));
        Assert.False(gc.isGameOver);
        // Wall type 9 is left out along with the hero's colour.
        Touch(Ahead<WallBlock>(w => w.CompareTag("Wall") && w.type_color != colour && w.type_color != 9));
        Assert.True(gc.isGameOver);
        Assert.True(Hc.isCollision);
    }

    [Fact]
    public void TeleportOfTheHeroColourMovesItAnotherEndsTheRun()
    {
        RunFrom(19);
        ObjectPool pool = GameObject.Find("Teleports").GetComponent<ObjectPool>();
        // Spawns an entry high at y 30 and an exit 8 units to the right at y 2. The entry is aimed
        // at the exit and both take the given colour.
        TeleportController Gate(int colour, float x)
        {
            TeleportController entry = pool.Spawn(pool.startupPools[0].prefab, new Vector3(x, 30, 0)).GetComponent<TeleportController>();
            TeleportController exit = pool.Spawn(pool.startupPools[0].prefab, new Vector3(x + 8, 2, 0)).GetComponent<TeleportController>();
            entry.Init(new[] { colour }, 0, exit.transform.position, true);
            exit.Init(new[] { colour }, 0, Vector3.zero, false);
            entry.trTeleportTarget = exit.transform;
            return entry;
        }
        TeleportController own = Gate(Hc.currentTypeColor, 0);
        Touch(own);
        Assert.True(Hc.isInTeleporting);
        // The hero lands at the exit's x at once.
        Assert.Equal(own.trTeleportTarget.position.x, gc.Hero.transform.position.x);
        for (int i = 0; i < 20 && Hc.isInTeleporting; i++)
            Do("run 5");
        Assert.False(Hc.isInTeleporting);
        Assert.False(gc.isGameOver);
        // Hero colour + 1 differs from the hero's colour.
        Touch(Gate(Hc.currentTypeColor + 1, 0));
        Assert.True(gc.isGameOver);
    }

    [Fact]
    public void CoinsOfTheBonusLevelAreCountedAndLaidOnlyPastTheBest()
    {
        RunFrom(19);
        int money = gc.PM.CurMoney;
        ScoreColorBonusJump coin = Ahead<ScoreColorBonusJump>();
        Touch(coin);
        Assert.Equal(coin.coins, gc.ScoreM.curCountCoins);
        // The coin's value is added both to the run's count and to the saved money.
        Assert.Equal(money + coin.coins, gc.PM.CurMoney);
        Assert.Contains("text Canvas/Top/Money: " + gc.PM.CurMoney, Host.Screen());
        // With a best of 30, above level 19, no bonus coins are laid.
        RunFrom(19, 30);
        Assert.Empty(Host.All<ScoreColorBonusJump>());
    }

    [Fact]
    public void PassedLevelsKeepBestAndCheckpointsPostLevel20OncePastTheLastCheckpointToo()
    {
        RunFrom(19);
        // Touching the stage edge passes level 19 into 20, which saves 20 and reports the
        // achievement.
        string o = Touch(Ahead<EdgeCollider2D>(e => e.CompareTag("Stage")));
        Assert.Equal(20, gc.curLevel);
        Assert.Contains("achievement ACHIEVEMENT_REACH_LEVEL_20_ID", o);
        Assert.Equal(20, gc.PM.getLevelMax(0));
        Assert.Contains(20, gc.PM.getSaveLevels(0));
        // A best of 25 is kept, and no level-20 achievement is reported again.
        RunFrom(19, 25);
        o = Touch(Ahead<EdgeCollider2D>(e => e.CompareTag("Stage")));
        Assert.Equal(20, gc.curLevel);
        Assert.DoesNotContain("LEVEL_20", o);
        Assert.Equal(25, gc.PM.getLevelMax(0));
        // Passing level 100 raises the best to 101, and the lava death after it writes no error.
        RunFrom(100);
        o = Touch(Ahead<EdgeCollider2D>(e => e.CompareTag("Stage")));
        Assert.DoesNotContain("error:", o);
        Assert.Equal(101, gc.PM.getLevelMax(0));
        o = IntoLava() + Do("run 100");
        Assert.DoesNotContain("error:", o);
    }

    [Fact]
    public void PortalTakesTheRunToAnotherWorldAndBack()
    {
        // Level 30 saved as well, above the level 25 the way back lands on.
        gc.PM.setSaveLevels(0, 30);
        RunFrom(24, 35);
        Touch(Ahead<PortalController>());
        for (int i = 0; i < 40 && !gc.isPreStartGame; i++)
            Do("run 10");
        Assert.Equal(2, gc.curLine);
        Assert.Equal(0, gc.curLevel);
        Assert.True(gc.isPreStartGame);
        Assert.Contains("MessageWorld/TextMsgWorld", Host.Screen());
        // the portal back (as it calls it at the end of the world's levels) lands on level 25, below the best saved one
        gc.changeWorldInGame(null, true);
        string o = Do("run 150");
        Assert.DoesNotContain("error:", o);
        Assert.Equal(0, gc.curLine);
        // The return lands on level 25, not the best saved level 30.
        Assert.Equal(25, gc.curLevel);
        Assert.True(gc.isPreStartGame);
    }
}
