/*
 * Keeps the music and pop objects across scene loads and grows the bubble with time since launch.
 * Five seconds after launch, a click plays the pop and loads "Beach Scene".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class startScene : MonoBehaviour
{
    public GameObject bubble;
    public AudioSource music;
    public AudioSource pop;

    private void Start()
        {
            DontDestroyOnLoad(music.gameObject);
            DontDestroyOnLoad(pop.gameObject);
        }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1") && Time.realtimeSinceStartup >= 5)
        {
            pop.Play();
            SceneManager.LoadScene("Beach Scene");
        }

        if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
    }

    void FixedUpdate()
    {
        // Scale equals seconds since launch, 2.5 at 2.5 seconds, with no upper bound.
        bubble.transform.localScale = new Vector2(Time.realtimeSinceStartup, Time.realtimeSinceStartup);
    }
}
