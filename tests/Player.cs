using System;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays Game.exe's scenes with its commands, as a player would, on a fresh save folder.</summary>
public class Player
{
    public readonly string folder = Path.Combine(Path.GetTempPath(), "gsz-test-" + Guid.NewGuid().ToString("N"));

    public string database { get { return Path.Combine(folder, "gsz.db"); } }

    /// <summary>Runs the commands, after the first boot when one is asked for; returns what was printed.</summary>
    public string Play(string commands, params string[] args) {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try {
            Program.Run(args.Length == 0 ? new[] { folder } : args, new StringReader(commands));
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>What each show printed.</summary>
    public string[] Shows(string commands, params string[] args) {
        return Play(commands, args).Split(new[] { "> show\n" }, StringSplitOptions.None).Skip(1)
            .Select(s => s.Contains("\n> ") ? s.Substring(0, s.IndexOf("\n> ")) : s).ToArray();
    }

    /// <summary>Boots once so that the save is copied, then changes it as the test needs.</summary>
    public void Save(string sql) {
        Play("wait 4\n");
        Execute(sql);
    }

    public string Execute(string sql) {
        using (var connection = new SqliteConnection("Data Source=" + database)) {
            connection.Open();
            using (var command = new SqliteCommand(sql, connection)) {
                return Convert.ToString(command.ExecuteScalar());
            }
        }
    }
}
