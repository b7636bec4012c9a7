using System;
using Xunit;

public class MainScreenTests
{
    readonly Player player = new Player();

    [Fact]
    public void Energy_comes_back_one_every_six_minutes_and_is_saved() {
        player.Save("UPDATE gszP_WanJia SET JingliShu = 20, JingliTime = '" + DateTime.Now.AddMinutes(-13).ToString("yyyy-MM-dd HH:mm:ss") + "'");
        var shows = player.Shows("wait 4\nshow\nwait 301\nshow\n");
        Assert.Contains("jingli (960.00, 540.00) \"22/30\"", shows[0]);
        Assert.Matches("jingliCoolTime [^\\n]*\"0[45]:[0-9]{2} \\+1\"", shows[0]);
        Assert.Contains("jingli (960.00, 540.00) \"23/30\"", shows[1]);
        Assert.Equal("23", player.Execute("SELECT JingliShu FROM gszP_WanJia"));
    }

    [Fact]
    public void Level_groups_show_progress_swipe_between_groups_and_open_only_unlocked_levels() {
        player.Save("UPDATE gszP_WanJia SET YiXingJieSuoGuanQia = 3");
        var shows = player.Shows("wait 4\nshow\nswipe -500\nshow\nswipe -500\nshow\nswipe 500\nswipe 500\nshow\n"
            + "click 4\nshow\nclick 3\nswipe -500\nshow\n");
        Assert.Matches("slot \\(810.00, 540.00\\) RGBA\\(0.23[^\\n]*\\n.*\\n.*\"2\"[^\\n]*\\n *slot", shows[0]);
        Assert.Matches("slot \\(1110.00, 540.00\\) RGBA\\(1.00[^\\n]*\\n.*\\n.*\"3\"[^\\n]*\\n *slot", shows[0]);
        Assert.Matches("\"4\"[^\\n]*\\n *lock", shows[0]);
        Assert.Contains("id (510.00, 540.00) \"5\"", shows[1]);
        Assert.Contains("id (510.00, 540.00) \"5\"", shows[2]);
        Assert.Contains("id (510.00, 540.00) \"1\"", shows[3]);
        Assert.DoesNotContain("GameReadyView", shows[4]);
        Assert.Contains("GameReadyView", shows[5]);
        Assert.Contains("id (510.00, 540.00) \"1\"", shows[5]);
    }

    [Fact]
    public void Ready_view_goes_back_to_swiping_or_starts_the_level_with_the_options_chosen() {
        player.Save("UPDATE gszP_WanJia SET YiXingJieSuoGuanQia = 5");
        var shows = player.Shows("wait 4\nclick 5\nclick back\nswipe 500\nshow\n"
            + "click 2\nclick handle\nclick pause\nclick assist\nclick start\nwait 1\nshow\nwait 2.2\nclick pause\ntap 336 540\nshow\n");
        Assert.DoesNotContain("GameReadyView", shows[0]);
        Assert.Contains("id (510.00, 540.00) \"1\"", shows[0]);
        Assert.DoesNotContain("main (", shows[1]);
        Assert.Contains("waitTime (0.00, 0.00) \"1\"", shows[1]);
        Assert.Contains("handleCount (0.00, 0.00) \"5\"", shows[2]);
        Assert.Contains("line (", shows[2]);
    }

    [Fact]
    public void Ad_reward_adds_ten_diamonds_with_the_animation() {
        var shows = player.Shows("wait 4.2\nshow\nclick ad\nwait 0.5\nshow\nwait 1\nshow\n");
        Assert.Matches("ad \\(960.00, 540.00\\) scale 1\\.[01][0-9]", shows[0]);
        Assert.Contains("addDiamond (", shows[1]);
        Assert.Contains("playing AddDiamond", shows[1]);
        Assert.Contains("zuanshi (960.00, 540.00) \"10\"", shows[2]);
        Assert.Equal("10", player.Execute("SELECT ZuanShiShu FROM gszP_WanJia"));
    }

    [Fact]
    public void Ad_reward_cut_short_by_a_level_is_credited_once() {
        player.Play("wait 4.2\nclick ad\nwait 0.2\nclick 1\nclick start\nwait 6\nclick backMain\nwait 0.5\nclick ad\nwait 2\n");
        Assert.Equal("21", player.Execute("SELECT ZuanShiShu FROM gszP_WanJia"));
    }
}
