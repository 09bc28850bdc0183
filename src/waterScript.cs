/*
 * Moves a water piece left at 100 units per second while a gravity of -200 pulls its vertical
 * velocity down, and goUp adds 15 upward. clampHeight runs before each move and holds y within
 * ±400 by placing the piece 1 unit inside the limit and resetting velocity to the plain leftward
 * drift.
 */
using UnityEngine;

public class waterScript : MonoBehaviour
{
    private Vector2 vel;
    private Vector2 accel;
    public Camera mainCamera;
    private float gravity = -200;
    private float SPEED=15;
    private float UpperLimit = 400;

    // Use this for initialization
    void Start()
    {
        vel = new Vector2(-100.0f, 0);
        accel = new Vector2(0, gravity);
    }

    public void goUp()
    {
        vel += new Vector2(0, SPEED);
    }
    void stopMove()
    {
        vel = new Vector2(-100.0f, 0);
    }
    void clampHeight()
    {
        if (transform.position.y > UpperLimit)
        {
            transform.position = new Vector3(transform.position.x, UpperLimit-1, 0);
            stopMove();

        }
        else if (transform.position.y < -1*UpperLimit)
        {
            transform.position = new Vector3(transform.position.x, -1*UpperLimit+1, 0);
            stopMove();

        }

    }


    // Update is called once per frame
    void Update()
    {
        clampHeight();
        vel += accel * Time.deltaTime;
        transform.Translate(vel * Time.deltaTime);
    }
}
