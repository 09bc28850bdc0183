using UnityEngine;

public class cloudScript : MonoBehaviour {
    private Vector2 vel;
    private Vector2 accel;
    public float SPEED = -30f;

    // Use this for initialization
    void Start()
    {
        // SPEED is the signed velocity, so the default of -30 moves left at 30 per second.
        vel = new Vector2(SPEED, 0);
    }

    // Update is called once per frame
    void Update()
    {
        vel += accel * Time.deltaTime;
        transform.Translate(vel * Time.deltaTime);
    }
}
