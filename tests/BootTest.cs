using System.IO;
using Xunit;

public class BootTest
{
    [Fact]
    public void Boot_copies_the_database_and_opens_the_main_screen_with_its_values() {
        var player = new Player();
        string output = player.Play("wait 0.2\nshow\nwait 4\nshow\n");
        string logo = output.Substring(0, output.IndexOf("> wait 4"));
        Assert.Contains("logo (0.00, 0.00) RGBA(1.00, 1.00, 1.00, 0.4", logo);
        Assert.True(File.Exists(player.database));
        string main = output.Substring(output.IndexOf("> wait 4"));
        Assert.Contains("jingli (960.00, 540.00) \"30/30\"", main);
        Assert.Contains("zuanshi (960.00, 540.00) \"0\"", main);
        Assert.Matches("slot \\(510.00, 540.00\\) RGBA\\(1.00[^\\n]*\\n.*\\n.*\"1\"", main);
        Assert.DoesNotMatch("\"1\"[^\\n]*\\n *lock", main);
        foreach (var locked in new[] { "2", "3", "4" }) Assert.Matches("\"" + locked + "\"[^\\n]*\\n *lock", main);

        player.Execute("UPDATE gszP_WanJia SET ZuanShiShu = 7");
        Assert.Contains("zuanshi (960.00, 540.00) \"7\"", player.Play("wait 4\nshow\n"));
    }
}
