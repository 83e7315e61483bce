// The host: it does the engine's part for the scripts in src/. It lays out each scene in code, reads commands from
// standard input (mouse X Y, click, cancel, wait N, show) and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player
{
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
    {
        ["Start Scene"] = StartScene,
    };

    public static void Main()
    {
        Player player = new Player("Start Scene");
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            player.Command(line);
        }
        if (Application.quitting)
        {
            Console.WriteLine("quit");
        }
    }

    public Player(string scene)
    {
        GameObject.scene.Clear();
        Time.realtimeSinceStartup = 0;
        Application.quitting = false;
        Load(scene);
    }

    public void Command(string line)
    {
        string[] words = line.Split(' ');
        if (words[0] == "mouse")
        {
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
        }
        else if (words[0] == "click" || words[0] == "cancel")
        {
            Input.buttonDown = words[0] == "click" ? "Fire1" : "Cancel";
            Frame();
        }
        else if (words[0] == "wait")
        {
            for (int frame = int.Parse(words[1]); frame > 0; frame--)
            {
                Frame();
            }
        }
        else if (words[0] == "show")
        {
            Show();
        }
    }

    void Frame()
    {
        foreach (MonoBehaviour script in Scripts())
        {
            Send(script, "FixedUpdate");
        }
        foreach (MonoBehaviour script in Scripts())
        {
            Send(script, "Update");
        }
        Input.buttonDown = null;
        Time.realtimeSinceStartup += 0.02f;
        if (SceneManager.loading != null)
        {
            Load(SceneManager.loading);
        }
    }

    void Load(string name)
    {
        SceneManager.loading = null;
        if (!scenes.ContainsKey(name))
        {
            Console.WriteLine("no scene named " + name);
            return;
        }
        GameObject.scene.RemoveAll(gameObject => !gameObject.kept);
        Console.WriteLine("scene " + name);
        scenes[name]();
        foreach (MonoBehaviour script in Scripts())
        {
            Send(script, "Start");
        }
    }

    static MonoBehaviour[] Scripts() => GameObject.scene.Where(gameObject => gameObject.activeSelf).SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToArray();

    // Calls a script's message method, private or not, as the engine does; an exception is printed and play goes on.
    static void Send(MonoBehaviour script, string message, params object[] arguments)
    {
        try
        {
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
        }
        catch (TargetInvocationException exception)
        {
            Console.WriteLine(exception.InnerException.Message);
        }
    }

    static void Show()
    {
        foreach (GameObject gameObject in GameObject.scene)
        {
            string shows = "";
            foreach (Component component in gameObject.components)
            {
                shows += component switch
                {
                    SpriteRenderer renderer => $" sprite {renderer.sprite?.name} {renderer.color}",
                    TMPro.TextMeshProUGUI text => " text " + text.text,
                    Canvas canvas => canvas.enabled ? " shown" : " hidden",
                    LineRenderer line => " points " + line.positionCount,
                    _ => ""
                };
            }
            Console.WriteLine($"{gameObject.name} {(gameObject.activeSelf ? "active" : "inactive")} position {gameObject.transform.position} scale {gameObject.transform.localScale}{shows}");
        }
    }

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static void StartScene()
    {
        startScene start = Add<startScene>("start");
        start.bubble = new GameObject("bubble");
        start.music = Add<AudioSource>("music");
        start.pop = Add<AudioSource>("pop");
    }
}
