/*
 * A click starts a wave cycle by setting waveCooldown to its maximum, and FixedUpdate counts it
 * down by one each step. The wave slides in during the first half and back out during the second.
 * When the count passes 75, the stone sprite advances. Once the stone shows stoneSprites[3],
 * smoothTimer runs down and "Elastic Scene" loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class beachScene : MonoBehaviour
{
    public GameObject wave;
    public float waveCooldown;
    public float maxWaveCooldown;
    public Sprite[] stoneSprites;
    public int smoothTimer;
    public SpriteRenderer stoneSprite;
    public int smoothness;
    public float a;
    public float b;
    public AudioSource pop;

private void Start()
        {
            DontDestroyOnLoad(pop.gameObject);
        }

    void Update()
    {
        // Clicks only start a wave after the previous cycle has run out.
        if (Input.GetButtonDown("Fire1") && waveCooldown <= 0)
        {
            waveCooldown = maxWaveCooldown;
        }

        if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
    }

    void FixedUpdate()
    {
        // smoothness is incremented before indexing, so a pass shows stoneSprites[smoothness+1].
        if (waveCooldown == 75)
        {
            smoothness++;
            stoneSprite.sprite = stoneSprites[smoothness];
        }

        if (waveCooldown > maxWaveCooldown/2)
        {
            wave.SetActive(true);
            // For maxWaveCooldown 100, t = 100/(2·cooldown) is 0.5 at 100 and 1 at 50. The wave
            // moves from halfway between 13 and b to b.
            wave.transform.position = new Vector3(Mathf.Lerp(13, b, maxWaveCooldown / (waveCooldown*2)), wave.transform.position.y, -2);
        }

        else if (waveCooldown > 0)
        {
            wave.SetActive(true);
            // t = 2·cooldown/max falls from 1 to 0, carrying the wave from b back to a.
            wave.transform.position = new Vector3(Mathf.Lerp(a, b, (waveCooldown*2) / maxWaveCooldown), wave.transform.position.y, -2);
        }

        else
        {
            wave.SetActive(false);
        }

        if (stoneSprite.sprite == stoneSprites[3])
        {
            smoothTimer--;
        }

        if (smoothTimer <= 0)
        {
            pop.Play();
            SceneManager.LoadScene("Elastic Scene");
        }

        waveCooldown--;
    }
}
