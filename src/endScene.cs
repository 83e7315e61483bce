/*
 * Starts with credits and dedication hidden. After the gate, the first click hides the bubble and
 * shows the credits. The next click swaps the credits for the dedication and activates the extra
 * GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class endScene : MonoBehaviour
{
    public Canvas bubbleCanvas;
    public Canvas dedicationCanvas;
    public GameObject Felix;
    public Canvas creditsCanvas;

    // Start is called before the first frame update
    void Start()
    {
        creditsCanvas.enabled = false;
        dedicationCanvas.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // realtimeSinceStartup counts from application launch, not from this scene's load.
        if (Input.GetButtonDown("Fire1") && Time.realtimeSinceStartup >= 5)
        {
            if (bubbleCanvas.enabled == true)
            {
                bubbleCanvas.enabled = false;
            }
            if (creditsCanvas.enabled == false && dedicationCanvas.enabled == false)
            {
                creditsCanvas.enabled = true;
            }
            else
            {
                // Once the dedication shows, further clicks rerun this branch and leave the same
                // state.
                creditsCanvas.enabled = false;
                dedicationCanvas.enabled = true;
                Felix.SetActive(true);
            }
        }

        if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
    }
}
