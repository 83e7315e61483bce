using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, since the engine's state is static.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
    }

    static Player Play(Player player, params string[] commands)
    {
        foreach (string command in commands)
        {
            player.Command(command);
        }
        return player;
    }

    static GameObject Find(string name) => GameObject.scene.Find(gameObject => gameObject.name == name);

    [Fact]
    public void StartBubbleGrowsAndPopsAfterFiveSeconds()
    {
        Player player = Play(new Player("Start Scene"), "wait 150", "click");
        Assert.DoesNotContain("play pop", output.ToString());
        Play(player, "wait 100");
        Assert.Equal(5, Find("bubble").transform.localScale.x, 3);
        Play(player, "click");
        Assert.EndsWith("play pop\nno scene named Beach Scene\n", output.ToString());
    }

    [Fact]
    public void CancelQuitsFromEveryScene()
    {
        foreach (string scene in new[] { "Start Scene" })
        {
            Play(new Player(scene), "cancel");
            Assert.True(Application.quitting, scene);
        }
    }
}
