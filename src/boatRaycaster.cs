/*
 * Follows the boat's x while the boat is active and, on request, casts a ray downward from its own
 * position. The hit is returned only when the collider's object is named water; otherwise the
 * result is an empty RaycastHit2D. A second instance makes Awake throw.
 */
using UnityEngine;

public class boatRaycaster : MonoBehaviour
{

    private static boatRaycaster mInstance;

    public GameObject barquito;

    void Awake()
    {
        if (mInstance != null)
        {
            throw new UnityException("Error in imgManager. You are not allowed to instantiate it more than once.");
        }
        mInstance = this;

    }

    public static boatRaycaster inst()
    {
        return mInstance;
    }

    void Start()
    {
    }

    public RaycastHit2D getSeaNormal()
    {
        Vector2 direction = transform.TransformDirection(Vector3.up * -100000);

        RaycastHit2D hitDown = Physics2D.Raycast(transform.position, direction, Mathf.Infinity);

        GetComponent<LineRenderer>().SetPositions(new Vector3[] { transform.position, direction });

        if (hitDown.collider != null && hitDown.transform.name == "water")
        {
            return hitDown;
        }

        // A default RaycastHit2D has a null collider, which callers can test to detect a miss.
        return new RaycastHit2D();


    }

    // Update is called once per frame
    void Update()
    {


        if (barquito.gameObject.activeSelf)
        {
            transform.position = new Vector2(barquito.transform.position.x, transform.position.y);
        }


    }
}
