/*
 * Plays each scene through Player.Command, just as lines of standard input would, and checks both
 * the objects left in GameObject.scene and the text written to a captured console. Every test
 * builds a new Player, which empties the scene list and resets time and quitting, so the result
 * does not depend on the tests that ran before.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, since the engine's state is static.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this writer holds only the current test's
    /// output.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests() => Console.SetOut(output);

    static Player Play(Player player, params string[] commands)
    {
        Array.ForEach(commands, player.Command);
        return player;
    }

    static GameObject Find(string name) => GameObject.scene.Find(gameObject => gameObject.name == name);

    /// <summary>
    /// Passes only when the last output is a pop sound followed directly by the load line for this
    /// scene.
    /// </summary>
    void AssertLoaded(string scene) => Assert.EndsWith("play pop\nscene " + scene + "\n", output.ToString());

    [Fact]
    public void StartBubbleGrowsAndPopsAfterFiveSeconds()
    {
        Player player = Play(new Player("Start Scene"), "wait 150", "click", "wait 100");
        // Compared to three decimal places.
        Assert.Equal(5, Find("bubble").transform.localScale.x, 3);
        Play(player, "click");
        AssertLoaded("Beach Scene");
    }

    [Fact]
    public void BeachWavesSmoothTheStoneThenElasticLoads()
    {
        Player player = Play(new Player("Beach Scene"), "click", "wait 10", "click", "wait 65");
        Assert.Equal("stone1", Find("stone").GetComponent<SpriteRenderer>().sprite.name);
        Play(player, "wait 80", "click", "wait 76", "wait 80", "click", "wait 76", "wait 49");
        AssertLoaded("Elastic Scene");
    }

    [Fact]
    public void ElasticBallIsHeldBetweenOneAndSevenThenSpringsBack()
    {
        // Screen x 900 is (900 - 400) / 60, about 8.33 units right of the camera.
        Player player = Play(new Player("Elastic Scene"), "mouse 900 300", "click", "wait 1");
        SpriteRenderer ball = Find("ball").GetComponent<SpriteRenderer>();
        Assert.Equal("7", Find("counter").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(new Color(1, 0, 0), ball.color);
        // Screen x 0 is about 6.67 units left of the camera.
        Play(player, "mouse 0 300", "wait 1", "click", "wait 122");
        Assert.Equal(new Color(1, 1, 0), ball.color);
        AssertLoaded("Polygon Scene");
    }

    [Fact]
    public void PolygonGainsASideForEachClickNearItThenAsteroidLoads()
    {
        // Screen (700, 300) is 5 units right of the camera's position.
        Player player = Play(new Player("Polygon Scene"), "mouse 700 300", "click");
        LineRenderer line = Find("polygon").GetComponent<LineRenderer>();
        Assert.Equal(3 + 2, line.positionCount);
        // Screen (400, 300) is exactly the camera's position. The last wait lets the deferred load
        // run.
        Play(player, Enumerable.Repeat("click", 13).Prepend("mouse 400 300").Append("wait 1").ToArray());
        AssertLoaded("Asteroid Scene");
    }

    [Fact]
    public void ShipCatchesFiveAsteroidsThenEndLoads()
    {
        Player player = Play(new Player("Asteroid Scene"), "mouse 400 300", "wait 1");
        SpriteRenderer ship = Find("ship").GetComponent<SpriteRenderer>();
        for (int caught = 1; caught <= 5; caught++)
        {
            GameObject asteroid = Find("asteroid");
            // The camera sits at the origin, so screen y = 300 + worldY * 60 maps back to the
            // asteroid's own height. The loop steers for at most 150 frames, or until the asteroid
            // leaves the scene.
            for (int frame = 0; frame < 150 && GameObject.scene.Contains(asteroid); frame++)
            {
                Play(player, $"mouse 400 {300 + asteroid.transform.position.y * 60}", "wait 1");
            }
            Play(player, "wait 1");
            Assert.Equal("ship" + caught, ship.sprite.name);
        }
        Play(player, "wait 49");
        AssertLoaded("End Scene");
    }

    [Fact]
    public void EndShowsTheCreditsThenTheDedication()
    {
        Player player = Play(new Player("End Scene"), "click");
        Canvas bubble = Find("bubble").GetComponent<Canvas>(), credits = Find("credits").GetComponent<Canvas>();
        Assert.True(bubble.enabled);
        Play(player, "wait 250", "click");
        Assert.True(!bubble.enabled && credits.enabled);
        Play(player, "click");
        Assert.True(!credits.enabled && Find("dedication").GetComponent<Canvas>().enabled && Find("Felix").activeSelf);
    }

    [Fact]
    public void CancelQuitsFromEveryScene()
    {
        // A new Player for each scene resets quitting, so each scene's check stands on its own.
        foreach (string scene in Player.scenes.Keys)
        {
            Play(new Player(scene), "cancel");
            Assert.True(Application.quitting, scene);
        }
    }
}
