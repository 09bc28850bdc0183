/*
 * Casts a ray along the object's local down axis and draws it with the LineRenderer. It returns
 * the hit only when the ray strikes an object named water, and otherwise an empty hit with a null
 * collider. Each frame it also follows barril's x while keeping its own y.
 */
using UnityEngine;

public class enemyRaycaster : MonoBehaviour {
    public GameObject barril;

    // Use this for initialization
    void Start () {
		
	}

    public RaycastHit2D getSeaNormal()
    {
        Vector2 end = transform.TransformDirection(-100000.0f * Vector3.up);
        RaycastHit2D hit = Physics2D.Raycast(transform.position, end);
        GetComponent<LineRenderer>().SetPositions(new Vector3[] { transform.position, end });
        if (hit.collider != null)
        {
            if ( hit.transform.name=="water")
            {
                return hit;
            }
        }
        return new RaycastHit2D();
    }

    // Update is called once per frame
    void Update () {
        getSeaNormal();

        transform.position = new Vector2(barril.transform.position.x, transform.position.y);
        
    }
}
