using Xunit;

public class LevelTests
{
    readonly Player player = new Player();

    /// <summary>From the main screen, the given level started with the options clicked.</summary>
    static string Start(int level, string options = "") {
        return "wait 4\nclick " + level + "\n" + options + "click start\n";
    }

    [Fact]
    public void Loading_places_the_level_and_counts_down_with_time_stopped() {
        player.Save("UPDATE gszP_WanJia SET YiXingJieSuoGuanQia = 3");
        var shows = player.Shows(Start(3) + "click pause\nshow\nwait 1\nshow\nwait 2.2\nclick pause\nshow\n");
        Assert.Contains("background (0.00, 0.00) scale 17.78", shows[0]);
        Assert.Contains("heart (3.00, 0.00)", shows[0]);
        Assert.Contains("cube (-2.00, 0.00) scale 0.50", shows[0]);
        Assert.Contains("netCanvas (0.00, 0.00)\n  net (1500.00, 850.00)", shows[0]);
        Assert.Contains("Caidao (-5.95, 0.00)", shows[0]);
        Assert.Contains("waitTime (0.00, 0.00) \"2\"", shows[0]);
        Assert.DoesNotContain("playing", shows[0]);
        Assert.Contains("waitTime (0.00, 0.00) \"1\"", shows[1]);
        Assert.Contains("Caidao (-5.95, 0.00)", shows[1]);
        Assert.DoesNotContain("waitTime", shows[2]);
        Assert.Contains("Caidao (-5.", shows[2]);
        Assert.DoesNotContain("Caidao (-5.95", shows[2]);
        Assert.Contains("playing BaoJingKaiShi", shows[2]);
    }

    [Fact]
    public void Winning_the_current_level_unlocks_the_next_and_rewards_once() {
        player.Save("UPDATE gszP_WanJia SET JingliShu = 25");
        var shows = player.Shows(Start(1) + "wait 6\nshow\nclick next\nshow\nclick start\nwait 0.1\nshow\nwait 3.2\nclick menu\nclick backMain\nwait 0.5\nshow\n"
            + "click 1\nclick start\nwait 6\nshow\nclick backMain\nwait 0.5\nshow\n");
        Assert.Contains("firstClear", shows[0]);
        Assert.Contains("playing Success", shows[0]);
        Assert.Contains("GameReadyView", shows[1]);
        Assert.Contains("heart (2.00, 0.00)", shows[2]);
        Assert.Contains("zuanshi (960.00, 540.00) \"1\"", shows[3]);
        Assert.Contains("jingli (960.00, 540.00) \"27/30\"", shows[3]);
        Assert.Matches("slot \\(810.00, 540.00\\) RGBA\\(1.00[^\\n]*\\n.*\\n.*\"2\"[^\\n]*\\n *slot", shows[3]);
        Assert.Contains("GameSuccess", shows[4]);
        Assert.DoesNotContain("firstClear", shows[4]);
        Assert.Contains("zuanshi (960.00, 540.00) \"1\"", shows[5]);
        Assert.Equal("2|1|27", player.Execute("SELECT YiXingJieSuoGuanQia || '|' || ZuanShiShu || '|' || JingliShu FROM gszP_WanJia"));
    }

    [Fact]
    public void A_knife_on_the_heart_blasts_and_fails_and_crossing_without_diamonds_is_refused() {
        player.Save("UPDATE gszP_WanJia SET YiXingJieSuoGuanQia = 2");
        var shows = player.Shows(Start(2) + "wait 5.5\nshow\nwait 1\nshow\nclick cross\nshow\nclick restart\nshow\n");
        Assert.Contains("baozha (2.00, 0.00)", shows[0]);
        Assert.Contains("playing Siwang", shows[0]);
        Assert.DoesNotContain("heart", shows[0]);
        Assert.DoesNotContain("GameFail", shows[0]);
        Assert.Contains("GameFail", shows[1]);
        Assert.Contains("label (0.00, 0.00) \"cross\" RGBA(1.00, 0.00, 0.00, 1.00)", shows[1]);
        Assert.Contains("GameFail", shows[2]);
        Assert.Contains("playing DianjiShibai", shows[2]);
        Assert.Contains("GameReadyView", shows[3]);
        Assert.Equal("2|0", player.Execute("SELECT YiXingJieSuoGuanQia || '|' || ZuanShiShu FROM gszP_WanJia"));
    }

    [Fact]
    public void A_bomb_blasting_beside_the_heart_fails_pushes_weapons_and_crossing_costs_ten_diamonds() {
        player.Save("UPDATE gszP_WanJia SET YiXingJieSuoGuanQia = 4, ZuanShiShu = 12");
        var shows = player.Shows(Start(4) + "wait 5.3\nshow\nwait 1\nshow\nclick cross\nwait 1\nshow\n");
        Assert.Contains("bombImage (0.00, 1.50) scale 4.00", shows[0]);
        Assert.DoesNotContain("Caidao (1.00, 3.50)", shows[0]);
        Assert.Contains("label (0.00, 0.00) \"cross\" RGBA(1.00, 1.00, 1.00, 1.00)", shows[1]);
        Assert.Contains("zuanshi (960.00, 540.00) \"2\"", shows[2]);
        Assert.Equal("5|2", player.Execute("SELECT YiXingJieSuoGuanQia || '|' || ZuanShiShu FROM gszP_WanJia"));
    }

    [Fact]
    public void Slowing_time_and_turning_the_knife_away_wins_level_two() {
        player.Save("UPDATE gszP_WanJia SET YiXingJieSuoGuanQia = 2");
        var shows = player.Shows(Start(2, "click assist\n") + "wait 3.2\nclick pause\ntap 370 540\nclick left\nclick left\nshow\nclick left\nshow\n"
            + "wait 2.5\nshow\nwait 2\nshow\nwait 4\nshow\n");
        Assert.Contains("Caidao (-5.2", shows[0]);
        Assert.Contains("angle 20", shows[0]);
        Assert.Contains("handleCount (0.00, 0.00) \"0\"", shows[0]);
        Assert.Contains("playing BaoJingKaiShi", shows[0]);
        Assert.Contains("line (", shows[0]);
        Assert.Contains("playing DianjiShibai", shows[1]);
        Assert.Contains("angle 20", shows[1]);
        Assert.Contains("playing BaoJingZhong", shows[2]);
        Assert.Contains("playing BJ", shows[3]);
        Assert.DoesNotContain("adjust", shows[3]);
        Assert.DoesNotContain("line (", shows[3]);
        Assert.Contains("GameSuccess", shows[4]);
    }

    [Fact]
    public void Pause_menu_stops_time_until_closed_and_crosses_for_ten_diamonds() {
        player.Save("UPDATE gszP_WanJia SET ZuanShiShu = 10");
        var shows = player.Shows(Start(1) + "wait 3.2\nclick menu\nshow\nwait 2\nshow\nclick panel\nwait 0.5\nshow\nclick menu\nclick cross\nwait 0.5\nshow\n");
        Assert.Contains("GamePause", shows[0]);
        Assert.Contains("Caidao (1.70, 0.00)", shows[0]);
        Assert.Contains("Caidao (1.70, 0.00)", shows[1]);
        Assert.DoesNotContain("GamePause", shows[2]);
        Assert.Contains("Caidao (3.", shows[2]);
        Assert.Contains("zuanshi (960.00, 540.00) \"0\"", shows[3]);
        Assert.Equal("2|0", player.Execute("SELECT YiXingJieSuoGuanQia || '|' || ZuanShiShu FROM gszP_WanJia"));
    }

    [Fact]
    public void TestGame_starts_the_level_given_with_lines() {
        player.Save("SELECT 1");
        var shows = player.Shows("wait 4.5\nshow\nclick pause\nshow\n", "test", "5", player.folder);
        Assert.Matches("heart \\(3.00, -2\\.[0-9]+\\)", shows[0]);
        Assert.Matches("FuziShuang \\(-1\\.[0-9]+, 0.00\\) angle [1-9]", shows[0]);
        Assert.Contains("line (", shows[1]);
    }
}
