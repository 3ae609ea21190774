using Xunit;

public class ColorBallsTests
{
    static NorvoraObjectColorBall Ball(int colors, int target, int num)
    {
        return new NorvoraObjectColorBall("b" + colors + target + num, "101", 3, null, colors, target, num, null);
    }

    [Fact]
    public void GetCountCountsPerColorsAndTarget()
    {
        NorvoraObjectColorBalls set = new NorvoraObjectColorBalls("101", 3);
        set.Add(Ball(2, 1, 0));
        set.Add(Ball(2, 1, 1));
        set.Add(Ball(3, 2, 0));
        Assert.Equal(2, set.getCount(2, 1));
        Assert.Equal(1, set.getCount(3, 2));
        Assert.Equal(0, set.getCount(1, 2));
        Assert.Equal(new[] { 2 }, set.dict_by_target_colors[1]);
    }

    [Fact]
    public void RandomPicksAreNullWhenEmptyAndLimitedToTheFirstAdded()
    {
        NorvoraObjectColorBalls set = new NorvoraObjectColorBalls("101", 3);
        Assert.Null(set.getRandom());
        Assert.Null(set.getRandomLimit(2));
        NorvoraObjectColorBall first = Ball(2, 1, 0);
        set.Add(first);
        for (int i = 1; i < 10; i++)
            set.Add(Ball(3, 2, i));
        for (int i = 0; i < 50; i++)
            Assert.Same(first, set.getRandomLimit(1));
    }
}
