/*
 * A click within three radii of this object adds a side. Every frame, DrawLooped rebuilds a
 * regular polygon in the LineRenderer and hands its vertices to the edge collider. Once sides
 * exceeds 15, the pop plays and "Asteroid Scene" loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class polygonScene : MonoBehaviour
{
    public LineRenderer polygonRenderer;
    public int sides;
    public float radius;
    public int extraSteps;
    public EdgeCollider2D col;
    public List<Vector2> points;
    public Camera camera;
    public AudioSource pop;
    
        void Start()
        {
            DontDestroyOnLoad(pop.gameObject);
        }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1") && Vector2.Distance(camera.ScreenToWorldPoint(Input.mousePosition), gameObject.transform.position) < radius*3)
        {
            sides++;
        }

        DrawLooped();

        if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
    }

    void DrawLooped()
    {
        polygonRenderer.positionCount = sides;

        polygonRenderer.SetPosition(0, gameObject.transform.position);
        points = new List<Vector2>();

        for (int i = 0; i < sides; i++)
        {
            if (i > 0)
            {
                // Collider points are read from index i before this pass rewrites it, and index 0
                // is skipped.
                points.Add(polygonRenderer.GetPosition(i));
            }
            // Vertices are evenly spaced on a circle around the origin. With four sides, angles 0,
            // π/2, π and 3π/2 give (r,0), (0,r), (-r,0) and (0,-r).
            float angle = (float)i / sides * Mathf.PI * 2;
            float x = Mathf.Cos(angle) * radius;
            float y = Mathf.Sin(angle) * radius;

            polygonRenderer.SetPosition(i, new Vector3(x, y, 0));
        }

        // The first extraSteps vertices are repeated at the end to close the outline. extraSteps
        // must not exceed sides for each copy to read a written vertex.
        polygonRenderer.positionCount += extraSteps;

        for (int i = 0; i < extraSteps; i++)
        {
            polygonRenderer.SetPosition(polygonRenderer.positionCount - extraSteps + i, polygonRenderer.GetPosition(i));
        }

        col.SetPoints(points);
    }

    void FixedUpdate()
    {
        // The load fires at the step after sides reaches 16.
        if (sides > 15)
        {
            pop.Play();
            SceneManager.LoadScene("Asteroid Scene");
        }
    }
}
