using System.Linq;
using UnityEngine;
using Xunit;
public class DbgTests
{
    [Fact]
    public void Trace()
    {
        var sb = new System.Text.StringBuilder();
        using (var game = new Game(prefs: Game.NotFirstLaunch))
        {
            Game.Manager.settings.coinSpawnRate = 1f;
            game.Do("tap");
            game.Steer(10);
            sb.AppendLine("coins " + Game.Manager.CoinsCount + " score " + Game.Manager.Score);
            sb.AppendLine(game.Lose());
            sb.AppendLine(game.Do("click GameOverBackButton"));
            sb.AppendLine(game.Do("click ColorButton"));
            sb.AppendLine(string.Join("\n", Engine.Errors));
            sb.AppendLine(game.Output.ToString());
        }
        System.IO.File.WriteAllText("/tmp/trace.txt", sb.ToString());
    }
}
