/*
 * Controls the in-game canvas. Start looks up the gameplay and game-over widgets by path under
 * this object and hides the game-over panel. GameScript then pushes score and sea-level power into
 * it each frame. On death GameScript calls InitGameOverUI, which swaps the panels and wires the
 * retry and menu buttons to reload scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIScript : MonoBehaviour {

    Text scoreText;
    Image seaLevelPowerAvailableImage;

    Text gameOverText;
    Button retryButton;
    Button menuButton;
    Text finalScoreText;

    bool retryClicked;
    bool menuClicked;


	void Start () {

         // Find paths are relative to this transform and must match the child names exactly.
         scoreText = transform.Find("GamePlayUI/" + "Score").GetComponent<Text>();
         seaLevelPowerAvailableImage = transform.Find("GamePlayUI/" + "SeaLevelPower").GetComponent<Image>();

        gameOverText = transform.Find("GameOverUI/" + "GameOverText").GetComponent<Text>();
        retryButton = transform.Find("GameOverUI/" + "RetryButton").GetComponent<Button>();
        menuButton = transform.Find("GameOverUI/" + "MenuButton").GetComponent<Button>();
        finalScoreText = transform.Find("GameOverUI/" + "FinalScoreText").GetComponent<Text>();

        transform.Find("GameOverUI").gameObject.SetActive(false);

    }


    private void SetRetryOn()
    {
        retryClicked = true;
    }

    private void SetMenuOn()
    {
        menuClicked = true;
    }

    public bool GetRetryClicked()
    {
        return retryClicked;
    }

    public bool GetMenuClicked()
    {
        return menuClicked;
    }

    public void UpdateScore(float score)
    {

        scoreText.text = "Score: " + Mathf.Round(score);

    }

    public void UpdateSeaLevelPowerAvailable( float percentage)
    {

        // fillAmount expects a value from 0 to 1, which the energy clamping in GameScript
        // provides.
        seaLevelPowerAvailableImage.fillAmount = percentage;
        
    }

    public void InitGameOverUI(float finalScore)
    {
        transform.Find("GamePlayUI").gameObject.SetActive(false);
        transform.Find("GameOverUI").gameObject.SetActive(true);

        // The final score is shown unrounded, unlike the Mathf.Round display in UpdateScore.
        finalScoreText.text = "Final score: " + finalScore;

        retryButton.onClick.AddListener(() => Retry());
        menuButton.onClick.AddListener(() => GoToMenu());


    }

    public void GoToMenu()
    {

        SceneManager.LoadScene(SceneNamesScript.Menu);

    }

    public void Retry()
    {
        Debug.Log("Gonna retry");
        SceneManager.LoadScene(SceneNamesScript.Game);
    }


  
}
