/*
 * Steers this body toward the mouse each physics step, spawns a child asteroid at a fixed step
 * interval, and counts every collision. The count also picks the sprite shown. Once it reaches
 * maxAsteroidCounter, endTimer counts down, and at zero the pop plays and "End Scene" loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class asteroidScene : MonoBehaviour
{
    public int maxAsteroidTimer;
    public int asteroidTimer;
    public int asteroidCounter;
    public int maxAsteroidCounter;
    public float asteroidVelocity;
    public Rigidbody2D rb;
    public float maxSpeed;
    public Camera camera;
    public Sprite[] asteroidSprites;
    public int endTimer;
    public AudioSource pop;

    private void Start()
        {
            // Keeping the pop's object alive across loads lets the Play call made just before
            // LoadScene go on sounding in the next scene.
            DontDestroyOnLoad(pop.gameObject);
        }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
    }

    void FixedUpdate()
    {
        // Velocity equals the world-space offset to the mouse, so speed grows with distance: a
        // mouse 3 right and 4 up gives (3,4), magnitude 5, capped below at maxSpeed.
        rb.velocity = new Vector2(  camera.ScreenToWorldPoint(Input.mousePosition).x - gameObject.transform.position.x, camera.ScreenToWorldPoint(Input.mousePosition).y - gameObject.transform.position.y   );

        if (rb.velocity.magnitude > maxSpeed)
        {
            rb.velocity = rb.velocity.normalized * maxSpeed;
        }

        if (asteroidCounter >= maxAsteroidCounter)
        {
            endTimer--;
        }

        if (endTimer <= 0)
        {
            pop.Play();
            SceneManager.LoadScene("End Scene");
        }

        if (asteroidTimer <= 0)
        {
            Debug.Log("created asteroid");
            // Spawns at x 11. Random.Range with ints excludes its maximum, so the y offset is a
            // whole number from -4 to 3.
            Instantiate(Resources.Load("Prefabs/Asteroid") as GameObject, new Vector2(11, transform.position.y + Random.Range(-4, 4)), Quaternion.identity, transform).GetComponent<Rigidbody2D>().velocity = new Vector2(asteroidVelocity, 0);

            asteroidTimer = maxAsteroidTimer;
        }

        // asteroidCounter indexes the array directly, so asteroidSprites needs an entry for each
        // count reached.
        gameObject.GetComponent<SpriteRenderer>().sprite = asteroidSprites[asteroidCounter];

        asteroidTimer--;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Whatever touches this body is destroyed and counted, one per contact.
        Destroy(collision.collider.gameObject);
        asteroidCounter++;
    }
}
