/*
 * Spawns and tracks the scrolling enemies, barrels and collectibles. Awake finds the spawner and
 * destroyer children and registers the single instance. Each Update first sweeps itemsList for
 * items flagged dead and destroys them. Then, once secondsCounter passes dieRollsPerSecond, it
 * calls rollDie and creates the chosen kind as a child, with its velocity and destroyer set.
 * collides lets other code test an object's sprite bounds against every tracked item.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAndColletibleManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; a second instance makes Awake throw, so inst() returns the first one.
    /// </summary>
    private static EnemyAndColletibleManager mInstance;

    //Transforms
    Transform[] spawnersArray = new Transform[3];
    /// <summary>
    /// Filled by makeRelevantLinks from children named Spawner_00, Spawner_01, Spawner_02 and
    /// ItemDestroyer; left null when no child has that name.
    /// </summary>
    Transform spawner00, spawner01, spawner02, itemDestroyer;

    //prefabs
    public Enemy[] enemiesPrefabArray = new Enemy[3];
    public GameObject[] collectiblesPrefabArray = new GameObject[2];
    public GameObject barrel;
    

    //Game objects
    public List<GameObject> itemsList;

    //Velocity attributes
    public float enemyVelocity = 1000;
    public float collectibleVelocity = 1000;

    //Percentages holders
    int percentageChanceOfItemSpawn = 60;
    /// <summary>
    /// Used as a period in seconds, not a rate: a roll happens each time secondsCounter exceeds it,
    /// so larger values give fewer rolls.
    /// </summary>
    public float dieRollsPerSecond = 1;
    /// <summary>
    /// Percent chance, once a spawn is rolled, that it is a collectible rather than an enemy or
    /// barrel; see rollDie.
    /// </summary>
    public int karamaPercentage = 10;
    float secondsCounter = 0;

    void Awake()
    {
        // Checked before makeRelevantLinks, so a duplicate throws without linking its own
        // children.
        if (mInstance != null)
        {
            throw new UnityException("Error in imgManager. You are not allowed to instantiate it more than once.");
        }
        makeRelevantLinks();
        mInstance = this;

    }

    public static EnemyAndColletibleManager inst()
    {
        return mInstance;
    }

    void Start()
    {
        // Replaced with an empty list at Start, so anything assigned in the Inspector is dropped.
        itemsList = new List<GameObject>();


    }

    /* Knows if two objects collided
     * Returns the colliding object
     * 
     */
    public GameObject collides(GameObject collisionObj)
    {
        // Returns the first tracked item, in list order, whose BoxCollider2D bounds intersect the
        // given object's SpriteRenderer bounds, or null when none does; the object must have a
        // SpriteRenderer on its root.
        int ite = 0;
        bool collisionDetected = false;

        if (itemsList.Count != 0)
        {
            while ((!collisionDetected) && (ite < itemsList.Count))
            {
                // GetComponentInChildren also searches the item itself, so the collider may sit on
                // the root or on a child.
                if (itemsList[ite].GetComponentInChildren<BoxCollider2D>().bounds.Intersects(collisionObj.GetComponent<SpriteRenderer>().bounds))
                {
                    collisionDetected = true;
                    return itemsList[ite];
                }
                ite++;
            }
        }

        return null;
    }

    void Update()
    {

        // Walks backwards so that RemoveAt(i) does not shift items still to be visited.
        for (int i = itemsList.Count-1; i > -1; i--)
        {
            bool destroy = false;
            GameObject item = itemsList[i];
            if (item.GetComponent<Enemy>() != null)
            {
                if (item.GetComponent<Enemy>().isDead)
                {
                    itemsList.RemoveAt(i);
                    destroy = true;
                }
            }

            // fixedEnemy is found with a child search, matching how barrels are wired when they
            // spawn below.
            if (item.GetComponentInChildren<fixedEnemy>() != null)
            {
                if (item.GetComponentInChildren<fixedEnemy>().isDead)
                {
                    itemsList.RemoveAt(i);
                    destroy = true;
                }
            }

            if (item.GetComponent<Collectible>() != null)
            {
                if (item.GetComponent<Collectible>().isDead)
                {
                    itemsList.RemoveAt(i);
                    destroy = true;
                }
            }

            // The item is already out of the list here; Destroy removes the GameObject at the end
            // of the frame.
            if (destroy)
            {
                Destroy(item);
            }
        }

        secondsCounter += Time.deltaTime;
        if (secondsCounter > dieRollsPerSecond)
        {
            // Reset to zero rather than reduced, so overshoot is dropped: with a 1 s period and
            // 1.02 s accumulated, 0.02 s is lost.
            secondsCounter = 0;
            Debug.Log("Rolls a die\n");
            string results = rollDie(percentageChanceOfItemSpawn, karamaPercentage);
            if (results == "enemy")
            {
                // Integer Random.Range excludes the upper bound, so this picks 0, 1 or 2.
                int rand = Random.Range(0, 3);
                itemsList.Add(instanciateEnemy(rand));
            }
            else if (results == "collectible")
            {
                // 0 or 1 picks both the collectible prefab and the spawner whose x it uses, so
                // spawner 2 never supplies collectibles.
                int rand = Random.Range(0, 2);
                itemsList.Add(instanciateCollectible(rand));
            }
            else if(results == "barril")
            {
                // Barrels keep the prefab's own position and velocity; only the destroyer, the
                // parent and the list entry are set here.
                GameObject barril = Instantiate(barrel);
                barril.GetComponentInChildren<fixedEnemy>().itemDestroyerTransform = itemDestroyer;
                barril.transform.parent = this.transform;
                itemsList.Add(barril);
            }
            else
            {
                //Nothing needs to be done.
            }
        }

    }

    /// <summary>
    /// Matches children by exact name; other children are ignored, and a missing name leaves its
    /// slot null.
    /// </summary>
    private void makeRelevantLinks()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == "Spawner_00")
            {
                spawner00 = transform.GetChild(i).GetComponent<Transform>();
                spawnersArray[0] = spawner00;
            }
            if (transform.GetChild(i).name == "Spawner_01")
            {
                spawner01 = transform.GetChild(i).GetComponent<Transform>();
                spawnersArray[1] = spawner01;
            }
            if (transform.GetChild(i).name == "Spawner_02")
            {
                spawner02 = transform.GetChild(i).GetComponent<Transform>();
                spawnersArray[2] = spawner02;
            }
            if (transform.GetChild(i).name == "ItemDestroyer")
            {
                itemDestroyer = transform.GetChild(i).GetComponent<Transform>();
            }
        }

    }

    GameObject instanciateEnemy(int rand)
    {
        // rand indexes both spawnersArray and enemiesPrefabArray, so each enemy prefab always
        // spawns from the spawner with the same index.
        Vector3 spawnerLocation = spawnersArray[rand].position;

		var tag = enemiesPrefabArray[rand].gameObject.tag;

		// Only prefabs tagged Seagull play a sound, and they play it at spawn.
		if(tag.Equals(TagNamesScript.seagull))
		{
			SoundManagerScript.instance.Play(SoundManagerScript.instance.seagull);
		}

        Enemy enemyTemp = Instantiate(enemiesPrefabArray[rand]);
        enemyTemp.transform.position = spawnerLocation;
        // Parent is set after the position; assigning transform.parent keeps the world position.
        enemyTemp.transform.parent = transform;
        enemyTemp.velocity = enemyVelocity;
        enemyTemp.itemDestroyerTransform = itemDestroyer;

        return enemyTemp.gameObject;
    }

    GameObject instanciateCollectible(int rand)
    {
        Vector3 spawnerLocation = spawnersArray[rand].position;
        // Only x comes from the spawner; y is a world value from -400 to 399 and z is forced to 0.
        int randomY = Random.Range(-400, 400);

        GameObject collectTemp = Instantiate(collectiblesPrefabArray[rand]);
        collectTemp.transform.position = new Vector3(spawnerLocation.x, randomY, 0);
        collectTemp.transform.parent = transform;
        // The prefab must carry Collectible on its root, since GetComponent does not search
        // children.
        collectTemp.GetComponent<Collectible>().velocity = collectibleVelocity;
        collectTemp.GetComponent<Collectible>().itemDestroyerTransform = itemDestroyer;

        return collectTemp;
    }

    /// <summary>
    /// Two-stage roll. Range(0, 101) gives 0 to 100, so with percentage 60 a spawn happens for 0 to
    /// 59, which is 60 of 101 outcomes. A karmaRoll below karmaPercentage then gives a collectible;
    /// otherwise a draw of 1 from 0 to 4 gives a barrel, and anything else an enemy. Returns
    /// "nothing" when no spawn is rolled.
    /// </summary>
    string rollDie(int percentage, int karmaPercentage)
    {
        string instantiatedObjectType = "nothing";
        bool obtained = false;

        int rand = Random.Range(0, 101);
        if (rand < percentage)
        {
            obtained = true;
        }


        if (obtained)
        {
            //Gets random number between 0 and 100 to see if it is an enemy or a collectible.
            int karmaRoll = Random.Range(0, 101);
            if (karmaRoll < karmaPercentage)
            {
                instantiatedObjectType = "collectible";
            }
            else
            {
                //One in five enemies is a barrel.
                if (Random.Range(0, 5) == 1)
                {
                    instantiatedObjectType = "barril";
                } else
                {
                    instantiatedObjectType = "enemy";
                }
               

            }
        }

        return instantiatedObjectType;
    }


}
