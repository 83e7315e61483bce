/*
 * A click toggles grabbing. While grabbing, the ball follows the mouse x, clamped to 1–7, with no
 * force. Otherwise ConstantForce2D pulls it toward x 0 in proportion to its distance. The
 * truncated x is shown as the counter. While it reads zero, zeroTimer counts steps, which lifts
 * the label, then forces the ball's x velocity, then loads "Polygon Scene".
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class elasticScene : MonoBehaviour
{
    public GameObject ball;
    public GameObject stringGO;
    public ConstantForce2D ballForce;
    public TextMeshProUGUI counter;
    public int count;
    public bool grabbing;
    public float endSeconds;
    public float zeroTimer;
    public Color yellow;
    public Color red;
    public float a;
    public float b;
    public float t;
    public AudioSource pop;

    private void Start()
        {
            DontDestroyOnLoad(pop.gameObject);
        }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            grabbing = !grabbing;
        }

        if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
    }

    void FixedUpdate()
    {
        if (grabbing == true)
        {
            ball.GetComponent<SpriteRenderer>().color = red;
            ballForce.force = Vector2.zero;
            // The mouse is converted through a Camera on this same object, so the script must sit
            // on the camera.
            ball.transform.position = new Vector3(Mathf.Clamp(gameObject.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition).x, 1, 7), ball.transform.position.y);
        }

        else
        {
            ball.GetComponent<SpriteRenderer>().color = yellow;
            ballForce.force = new Vector2(-ball.transform.position.x, 0);
        }

        // The cast truncates toward zero: x 0.7 and -0.7 both give 0.
        count = (int)ball.transform.position.x;
        counter.text = count.ToString();

        if (counter.text.Equals("0"))
        {
            // The "0" check comes first, because the text becomes the letter O.
            counter.text = "O";
            zeroTimer++;
        }

        else
        {
            // Any nonzero reading resets the count.
            zeroTimer = 0;
        }

        // With endSeconds 2, the velocity push starts after 90 zero steps and the scene load after
        // 120.
        if (zeroTimer > endSeconds * 45)
        {
            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(-ball.transform.position.x, ball.GetComponent<Rigidbody2D>().velocity.y);
        }

        if (zeroTimer > endSeconds * 60)
        {
            pop.Play();
            SceneManager.LoadScene("Polygon Scene");
        }

        // The string's width is three times the ball's x, mirrored when x is negative.
        stringGO.transform.localScale = new Vector3(ball.transform.position.x*3, stringGO.transform.localScale.y, 1);
        ball.transform.localScale = new Vector3(Mathf.Abs(ball.transform.position.x)/5 + 1.2f, ball.transform.localScale.y, 1);
        // Lerp clamps its t, so the label stays at b once zeroTimer·t/endSeconds reaches 1.
        counter.transform.position = new Vector3(counter.transform.position.x, Mathf.Lerp(a, b, (zeroTimer/endSeconds)*t), counter.transform.position.z);
    }
}
