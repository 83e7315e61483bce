// The host: it does the engine's part for src/. It lays out each scene in code, reads commands from standard input
// and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the game without an engine. A static table maps each scene name to a builder that adds that
/// scene's objects to the shared GameObject.scene list, and a new Player empties that list and
/// loads a first scene. Main passes each line of standard input to Command until input ends or
/// Application.quitting is set. Each frame sends FixedUpdate to every active object by reflection,
/// runs a small physics step, sends Update, then clears the button, advances the clock by 0.02
/// seconds and loads any scene that SceneManager asked for. Scene loads, sounds, script exceptions
/// and Show's object dump are all printed to standard output.
/// </summary>
public class Player
{
    /// <summary>
    /// Keys are the names that Load accepts from the constructor and from SceneManager.LoadScene.
    /// Each builder only adds objects; Load sends Start once the builder returns.
    /// </summary>
    public static readonly Dictionary<string, Action> scenes = new()
    {
        ["Start Scene"] = StartScene,
        ["Beach Scene"] = BeachScene,
        ["Elastic Scene"] = ElasticScene,
        ["Polygon Scene"] = PolygonScene,
        ["Asteroid Scene"] = AsteroidScene,
        ["End Scene"] = EndScene,
    };
    /// <summary>
    /// Frames run since this Player was made; Time.realtimeSinceStartup is derived from it.
    /// </summary>
    int frames;

    public static void Main()
    {
        Player player = new Player("Start Scene");
        string line;
        // Quitting is tested before the next read, so input after a quitting Cancel is never read.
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
        // The prefab's constructor puts it in the scene list, but Resources keeps its own
        // reference, so Load("Prefabs/Asteroid") still finds it after the clear below.
        GameObject asteroid = new GameObject("asteroid");
        asteroid.AddComponent<Rigidbody2D>();
        asteroid.AddComponent<Collider2D>();
        Resources.files["Prefabs/Asteroid"] = asteroid;
        // A new game: the prefab goes out of the scene, as all that was there.
        GameObject.scene.Clear();
        // Time and quitting are static, so each new Player resets them to start at zero and not
        // quitting.
        Time.realtimeSinceStartup = 0;
        Application.quitting = false;
        Load(scene);
    }

    public void Command(string line)
    {
        // An empty line gives the single word "", which matches no command and is ignored.
        string[] words = line.Split(' ');
        if (words[0] == "mouse")
        {
            // Moving the mouse runs no frame, and the position stays until the next mouse command.
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
        }
        else if (words[0] == "click" || words[0] == "cancel")
        {
            // The button is down for exactly this one frame, because Frame clears it afterward.
            Input.buttonDown = words[0] == "click" ? "Fire1" : "Cancel";
            Frame();
        }
        else if (words[0] == "wait")
        {
            // A count of zero or less runs no frames.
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
        // FixedUpdate comes before physics, so forces and velocities set this frame already move
        // the bodies this frame, and collisions arrive before Update.
        Broadcast("FixedUpdate");
        Physics();
        Broadcast("Update");
        Input.buttonDown = null;
        // The clock moves after Update, so Update in frame n reads (n - 1) * 0.02: 0 in the first
        // frame, 0.02 in the second.
        Time.realtimeSinceStartup = ++frames * 0.02f;
        // The load waits until the frame ends, so every object finishes the frame before the old
        // scene is removed.
        if (SceneManager.loading != null)
        {
            Load(SceneManager.loading);
        }
    }

    void Load(string name)
    {
        // Cleared first, so an unknown name is reported once rather than retried every frame; the
        // current scene then stays as it is.
        SceneManager.loading = null;
        if (!scenes.ContainsKey(name))
        {
            Console.WriteLine("no scene named " + name);
            return;
        }
        // Only objects passed to DontDestroyOnLoad survive the change.
        GameObject.scene.RemoveAll(gameObject => !gameObject.kept);
        Console.WriteLine("scene " + name);
        scenes[name]();
        // Kept objects are active too, so they receive Start again on each load.
        Broadcast("Start");
    }

    static void Physics()
    {
        // Explicit Euler with no mass: velocity += force * 0.02, then position += velocity * 0.02.
        // For a force of (0, -10) from rest, one step gives velocity (0, -0.2) and moves the body
        // 0.004 down. Inactive bodies do not move.
        List<GameObject> bodies = GameObject.scene.FindAll(gameObject => gameObject.activeSelf && gameObject.GetComponent<Rigidbody2D>() != null);
        foreach (GameObject gameObject in bodies)
        {
            Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
            body.velocity += (gameObject.GetComponent<ConstantForce2D>()?.force ?? Vector2.zero) * 0.02f;
            gameObject.transform.position += body.velocity * 0.02f;
        }
        // Only bodies with a Collider2D, an EdgeCollider2D included, are tested, each as a circle
        // of diameter localScale.x; two bodies of scale 1 overlap when their centres are less than
        // 1 apart.
        bodies.RemoveAll(gameObject => gameObject.GetComponent<Collider2D>() == null);
        for (int first = 0; first < bodies.Count; first++)
        {
            for (int second = first + 1; second < bodies.Count; second++)
            {
                Transform one = bodies[first].transform, other = bodies[second].transform;
                if (Vector2.Distance(one.position, other.position) < (one.localScale.x + other.localScale.x) / 2)
                {
                    // Each overlapping pair gives one message, sent only to the object earlier in
                    // the scene list and naming the later one's collider. It is repeated every
                    // frame the overlap lasts.
                    Send(bodies[first], "OnCollisionEnter2D", new Collision2D { collider = bodies[second].GetComponent<Collider2D>() });
                }
            }
        }
    }

    static void Broadcast(string message)
    {
        // FindAll makes a snapshot, so objects that a script creates or destroys during the
        // broadcast do not change who receives this message.
        foreach (GameObject gameObject in GameObject.scene.FindAll(gameObject => gameObject.activeSelf))
        {
            Send(gameObject, message);
        }
    }

    // As in the engine, a script's exception is printed and play goes on.
    static void Send(GameObject gameObject, string message, params object[] arguments)
    {
        foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>())
        {
            try
            {
                // A method is called only if the script's own type, or a base type, declares a
                // public or non-public instance method with that name. Invoke wraps any exception
                // the script throws in a TargetInvocationException.
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Console.WriteLine(exception.InnerException.Message);
            }
        }
    }

    static void Show()
    {
        foreach (GameObject gameObject in GameObject.scene)
        {
            // Prints one line per object in scene order, followed by a fragment for each drawable
            // component. Vectors print with at most two decimals.
            Console.WriteLine($"{gameObject.name} {(gameObject.activeSelf ? "active" : "inactive")} position {gameObject.transform.position} scale {gameObject.transform.localScale}" + string.Concat(gameObject.components.Select(component => component switch
            {
                SpriteRenderer renderer => $" sprite {renderer.sprite?.name} {renderer.color}",
                TMPro.TextMeshProUGUI text => " text " + text.text,
                Canvas canvas => canvas.enabled ? " shown" : " hidden",
                LineRenderer line => " points " + line.positionCount,
                _ => ""
            })));
        }
    }

    /// <summary>
    /// The component is made and filled in by the caller's initializer before it is attached to a
    /// new object of its own, and it is returned so that callers can chain further calls.
    /// </summary>
    static T Add<T>(string name, T component) where T : Component
    {
        component.gameObject = new GameObject(name);
        component.gameObject.components.Add(component);
        return component;
    }

    /// <summary>
    /// Each scene gets its own "pop" object, so a Play call on it prints "play pop".
    /// </summary>
    static AudioSource Pop() => Add("pop", new AudioSource());

    /// <summary>
    /// For example, Sprites("stone", 4) gives stone0 to stone3.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(index => new Sprite { name = name + index }).ToArray();

    static void StartScene() => Add("start", new startScene { bubble = new GameObject("bubble"), music = Add("music", new AudioSource()), pop = Pop() });

    static void BeachScene()
    {
        Sprite[] stones = Sprites("stone", 4);
        Add("beach", new beachScene { maxWaveCooldown = 150, smoothTimer = 50, a = 13, b = 2, wave = new GameObject("wave"), stoneSprites = stones, stoneSprite = Add("stone", new SpriteRenderer { sprite = stones[0] }), pop = Pop() });
    }

    static void ElasticScene()
    {
        GameObject ball = new GameObject("ball");
        ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<Rigidbody2D>();
        // The script sits on the "camera" object, which then also gets the Camera, so the two
        // share one transform.
        Add("camera", new elasticScene { ball = ball, ballForce = ball.AddComponent<ConstantForce2D>(), stringGO = new GameObject("string"), counter = Add("counter", new TMPro.TextMeshProUGUI()), endSeconds = 2, yellow = new Color(1, 1, 0), red = new Color(1, 0, 0), a = 2, b = 4, t = 1 / 60f, pop = Pop() }).gameObject.AddComponent<Camera>();
    }

    static void PolygonScene()
    {
        polygonScene polygon = Add("polygon", new polygonScene { sides = 3, radius = 1, extraSteps = 2, camera = Add("camera", new Camera()), pop = Pop() });
        // The renderer and the collider must sit on the script's own object, so they can be added
        // only after Add has made that object.
        polygon.polygonRenderer = polygon.gameObject.AddComponent<LineRenderer>();
        polygon.col = polygon.gameObject.AddComponent<EdgeCollider2D>();
    }

    static void AsteroidScene()
    {
        asteroidScene ship = Add("ship", new asteroidScene { maxAsteroidTimer = 100, maxAsteroidCounter = 5, asteroidVelocity = -5, maxSpeed = 5, endTimer = 50, asteroidSprites = Sprites("ship", 6), camera = Add("camera", new Camera()), pop = Pop() });
        ship.rb = ship.gameObject.AddComponent<Rigidbody2D>();
        ship.gameObject.AddComponent<Collider2D>();
        ship.gameObject.AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Felix starts inactive, so broadcasts skip it until a script activates it.
    /// </summary>
    static void EndScene() => Add("end", new endScene { bubbleCanvas = Add("bubble", new Canvas()), creditsCanvas = Add("credits", new Canvas()), dedicationCanvas = Add("dedication", new Canvas()), Felix = new GameObject("Felix") }).Felix.SetActive(false);
}
