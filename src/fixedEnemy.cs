using UnityEngine;

public class fixedEnemy : Enemy {
    private RaycastHit2D hit;

    // Use this for initialization
    void Start () {
		
	}
    void fixNormal()
    {
        // Uses the hit of its sibling enemyRaycaster, so it rides the sea height under itself.
        hit = transform.parent.GetComponentInChildren<enemyRaycaster>().getSeaNormal();
        if (hit.collider != null)
        {
            float angle = Vector2.Angle(Vector2.up, hit.normal);

            Vector3 cross = Vector3.Cross(Vector2.up, hit.normal);
            if (cross.z > 0)
                angle = 360 - angle;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, transform.rotation.y, 360 - angle), 0.05f);

            transform.position = new Vector3(transform.position.x, hit.point.y, 0);
        }
    }
    // Update is called once per frame
    void Update () {
        fixNormal();

        // Moves in local space at 300 units per second, so its path follows the tilt set by
        // fixNormal.
        transform.Translate(Vector3.left * 300 * Time.deltaTime);
        checkIfOutOfBounds();
    }
}
