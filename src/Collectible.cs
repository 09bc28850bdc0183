/*
 * Moves the item left at velocity units per second and sets isDead once it passes left of
 * itemDestroyerTransform; EnemyAndColletibleManager then removes and destroys it.
 */
using UnityEngine;

public class Collectible : MonoBehaviour {

    public Transform itemDestroyerTransform;
    public float velocity = 1;
    public bool isDead = false;

    void Update () {
        this.transform.Translate(Vector3.left * velocity * Time.deltaTime);
        checkIfOutOfBounds();

    }

    public void setDead()
    {
        isDead = true;
    }

    private void checkIfOutOfBounds()
    {

        if (this.transform.position.x < itemDestroyerTransform.position.x)
        {
            setDead();
        }

    }
	
	private void destroySelf()
	{
		Destroy(this.gameObject);
	}
}
