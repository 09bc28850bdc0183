/*
 * Drives one play session. While in Play, each Update refills the energy meter and reads input for
 * the menu, jumping and raising the water. It adds score over time and for pickups, and switches
 * to GameOver when the boat reports death. Nothing in this class sets Play again, so only a scene
 * reload restarts play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameScript : MonoBehaviour {

    private enum GameState
    {
        Play,
        GameOver,
        Null,
    }

    //Children Scripts and GameObjects
    public GameObject enemyManagerObj;
    boatScript boatScript;
    UIScript ui;
    public GameObject waterManagerObj;
    EnemyAndColletibleManager enemyManager;
    GameState gameState;
    KeyCode seaLevelKey = KeyCode.UpArrow;

    /// <summary>
    /// Sea-level power from 0 to 1: it gains 0.003 per frame and loses 0.015 per frame while the up
    /// key raises the water. Holding the key drains a net 0.012 a frame, about 83 frames from full.
    /// </summary>
    float energy = 1;

    //Audio
    AudioSource seaBGM;
    AudioSource gameLoop;

    //Score System
    private float score = 0;
    public float scoreByTime = 1;
    /// <summary>
    /// Seconds between time-based score ticks; at 0.5 with scoreByTime 1, the score grows by 2 a
    /// second while the up key is not held.
    /// </summary>
    public float scoreCounter = 0.5f;
    private float nextScore = 0;
    public float scorePickup = 100;

    //sequence counter
    private float count = 0;
    /// <summary>
    /// Minimum seconds between jumps; count keeps growing until a jump resets it to 0.
    /// </summary>
    private float maxCountJump = 0.5f;


    void Start () {

        EnemyAndColletibleManager enemyManager = enemyManagerObj.GetComponent<EnemyAndColletibleManager>();
        boatScript = gameObject.GetComponentInChildren<boatScript>();

        ui = GameObject.Find("Canvas").GetComponent<UIScript>();    

        gameState = GameState.Play;


    }


    void spendEnergy()
    {

        energy -= 0.015f;
        energy = Mathf.Clamp01(energy);


    }


    void Update () {

        if(gameState == GameState.Play)
        {
            Debug.Log(energy); 
             energy += 0.003f;  
		    energy = Mathf.Clamp01(energy);

            Debug.Log("UI: " + ui);
            ui.UpdateSeaLevelPowerAvailable(energy);

            if (Input.GetKeyDown(KeyCode.Escape))
            {

                SceneManager.LoadScene(SceneNamesScript.Menu);

            }

            //Dies here
            if (boatScript.isDead)
            {
                // The flags are cleared and the boat hidden before showing the game-over screen;
                // the state change stops every Play branch on later frames.
                boatScript.resetPickup();
                boatScript.resetDead();
                boatScript.gameObject.SetActive(false);

                ui.InitGameOverUI(score);
                HighScoreScript.AddScore(score);

                gameState = GameState.GameOver;

            }

            // Pickup points are not pushed to the UI here; the next time tick's UpdateScore shows
            // them.
            if (boatScript.pickedUp)
            {
                Debug.Log("pickup");
                boatScript.resetPickup();
                score += scorePickup;
            }


            //Jumps here
            count += Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.Space) && count >= maxCountJump )
            {
                boatScript.jump();
                count = 0;

            }


            //This system normalizes the height of the water, so the boat doesn't float or get submerged too much.
            if (Input.GetKey(seaLevelKey))
            {

                // One spend's worth is enough, so the last spend can bring energy to exactly 0.
                if (energy >= 0.015f)
                {
                    waterManagerObj.GetComponent<water_looper>().goUp();
                    spendEnergy();
                }
                    
                
            }
            else
            {
                //Adds the score here because, since this verification gets updated at the same time as the other calls, the value is correct.
                nextScore += Time.deltaTime;
                if (nextScore >= scoreCounter)
                {
                    score += scoreByTime;
                    nextScore = 0;
                    ui.UpdateScore(score);
                }
            }
        }
    }
}
