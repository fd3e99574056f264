using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void Land()
    {
        using (var game = new Game())
        {
            game.Do("tap");
            game.Steer(8);
            Assert.Equal(8, Game.Manager.Score);
            Assert.Equal(8, Game.Manager.ComboCount);
        }
    }
}
