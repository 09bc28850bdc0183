/*
 * Keeps a boat on the sea surface and settles its collisions. While the boat is grounded,
 * fixNormal eases its tilt toward the normal of the sea hit from boatRaycaster and snaps its
 * height to the hit point. A Space press in jump launches it, and Update then applies gravity
 * until the boat is within 10 units of that point. An enemy hit kills the enemy and, unless
 * godMode is set, marks the boat dead. A collectible hit kills the collectible and sets pickedUp,
 * and both flags stay set until the reset methods run.
 */
using UnityEngine;

public class boatScript : MonoBehaviour {
    private Vector2 vel;
    private Vector2 accel;
    public bool godMode = false;
    /// <summary>
    /// Vertical acceleration while airborne, in units per second squared; with SPEED at 500, a jump
    /// peaks after one second, about 250 units up.
    /// </summary>
    private int gravity = -500;
    private int SPEED = 500;
    private float count = 0;
    private RaycastHit2D hit;
    private float count2 = 0;
    private float startingX;
    public bool isDead = false;
    public bool pickedUp = false;
    private bool fixMovementVertical = true;
    private bool fixMovementHorizontal = true;
    public bool accelerate=false;
    public float acelerateTime=1;
    /// <summary>
    /// Half-width of the band around startingX; with startingX at 0, the boat counts as inside for
    /// x from -100 to 100 inclusive.
    /// </summary>
    private int posOffset=100;

    // Use this for initialization
    void Start () {
        vel = new Vector2(0, 0);
        accel = new Vector2(0, gravity);
        startingX = transform.position.x;
    }

    void fixNormal()
    {
        hit = boatRaycaster.inst().getSeaNormal();
        if (hit.collider != null)
        {
            // Vector2.Angle is unsigned, so the sign comes from the cross product's z, which is
            // minus the normal's x. A normal leaning 10 degrees left gives 10, then 350, and an
            // Euler z of 10.
            float angle = Vector2.Angle(Vector2.up, hit.normal);

            Vector3 cross = Vector3.Cross(Vector2.up, hit.normal);
            if (cross.z > 0)
                angle = 360 - angle;

            if (fixMovementVertical)
            {
                // A Slerp factor of 0.05 closes 5% of the remaining tilt each frame, so the boat
                // eases onto the slope instead of snapping.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, transform.rotation.y, 360 - angle), 0.05f);

                transform.position = new Vector3(transform.position.x, hit.point.y, 0);
                if(!isInsideBounds())
                {
                    if(transform.position.x<startingX-posOffset)
                    {

                    vel += new Vector2(30.0f, 0);
                       fixMovementHorizontal=false;
                    }
                    else{

                    vel -= new Vector2(30.0f, 0);
                       fixMovementHorizontal=false; 
                    }

                }
            }
        }
    }

    public void setDead()
    {
        isDead = true;
    }
    public void pickUp()
    {
        pickedUp = true;
    }

    //reset
    public void resetDead()
    {
        isDead = false;
    }
    public void resetPickup()
    {
        pickedUp = false;
    }
    
    //movement
    public void jump()
    {
     
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (fixMovementVertical)
            {
                fixMovementVertical = false;
                // Restarting count delays the landing check in Update, because the boat leaves
                // from the surface and would otherwise count as landed at once.
                count = 0;

                    vel = new Vector2(0.0f, SPEED);
              
            }
        }
    }
   public bool isInsideBounds()
   {
           if(transform.position.x>startingX+posOffset || transform.position.x<startingX-posOffset)
           {
               return false;
           }
           return true;
   }

    // Update is called once per frame
    void Update () {

        // fixNormal runs first so that hit holds this frame's sea point before the landing
        // distance check.
        fixNormal();
        count += Time.deltaTime;
        if (!fixMovementVertical)
        {
            vel += accel * Time.deltaTime;
            // Only the vertical component of vel moves the transform here.
            transform.position += new Vector3(0, Vector2.Dot(vel, Vector2.up) * Time.deltaTime);
            if (!fixMovementVertical && count > 0.02f && Vector2.Distance(transform.position, hit.point) < 10)
            {

                fixMovementVertical = true;
            }

        }
        // The checks below are separate ifs, so one object can take more than one branch.
        var collidedWith = EnemyAndColletibleManager.inst().collides(gameObject);
        if (collidedWith != null)
        {
            Debug.Log(collidedWith.ToString());
            if (collidedWith.GetComponent<Enemy>() != null)
            {
              
                collidedWith.GetComponent<Enemy>().setDead();
                // godMode is off by default; when it is set, enemies die but the boat survives.
                if (!godMode)
                {

                        setDead();
                }

            }
            
            if (collidedWith.GetComponentInChildren<fixedEnemy>() != null)
            {
                collidedWith.GetComponentInChildren<fixedEnemy>().setDead();
                if (!godMode)
                {
                    setDead();
                }

            }
            if (collidedWith.GetComponent<Collectible>() != null)
            {
                collidedWith.GetComponent<Collectible>().setDead();
                pickUp();
                string n=collidedWith.tag;
               
                if(n.Equals(TagNamesScript.bottle))
                {
                    SoundManagerScript.instance.Play(SoundManagerScript.instance.bottle);
                }
                else if(n.Equals(TagNamesScript.coin))
                {
                     SoundManagerScript.instance.Play(SoundManagerScript.instance.coin);
                }
                
                
            }
        }

    }
}
