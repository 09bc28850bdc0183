using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the best maxScores results in a static list, shared across scene loads and sorted highest
/// first.
/// </summary>
public class HighScoreScript : MonoBehaviour {
	/// <summary>
	/// Null until the first AddScore call.
	/// </summary>
	static List<int> highScore;

	static int maxScores = 5;

	int xPosition;
	public int rectWidth = 100;
	public int rectHeigth = 25;
	public int yPosition = 50;
	public int yPositionExtra = 75;

	public void GoToMenu(){
		SceneManager.LoadScene(SceneNamesScript.Menu);
	}

	/*
	 * Returns the list of scores.
	 */
	public static List<int> GetScoreList(){
		return highScore;
	}

	void Start(){
		System.Random r = new System.Random();

		AddScore (r.Next (1000));
		AddScore (r.Next (1000));
		AddScore (r.Next (1000));
		AddScore (r.Next (1000));
		AddScore (r.Next (1000));

		// Centers the boxes horizontally on the screen.
		xPosition = Screen.width / 2 - rectWidth / 2;
	}

	void Update(){
		//Generates random score for testing
		if (Input.GetKeyDown (KeyCode.T)) {
			System.Random r = new System.Random ();
			AddScore (r.Next (1000));
		}
	}

	void OnGUI(){
		if (highScore != null) {
			for (int i = 0; i < highScore.Count; i++) {
				// Boxes are stacked yPosition apart, starting at yPositionExtra. With the defaults
				// they sit at y 75, 125, 175 and so on.
				GUI.Box (new Rect (xPosition, yPositionExtra + yPosition * i, rectWidth, rectHeigth), (i + 1) + "-" + highScore [i]);
			}
		}
	}

	/**
	 * Adds a new score to the list.
	 * Returns true if it's the highest number. Otherwise, it returns false.
	 */
	public static bool AddScore(float score){
		// Scores are floored, so 99.9 is stored as 99.
		int cScore = Mathf.FloorToInt (score);
		if (highScore == null) {
			highScore = new List<int> ();
			highScore.Add (cScore);
			return true;
		} else {
			// Below the cap every score is kept. At the cap a score is added only if it is at
			// least one stored entry.
			if (highScore.Count < maxScores) {
				highScore.Add (cScore);
			} else {
				for (int i = 0; i < highScore.Count; i++) {
					if (score >= highScore [i]) {
						highScore.Add (cScore);
						break;
					}
				}
			}

			// Negating CompareTo sorts in descending order.
			highScore.Sort ((x, y) => -1 * x.CompareTo (y));

			if (highScore.Count >= maxScores) {
				// Drops the lowest entries until exactly maxScores remain.
				while (highScore.Count != maxScores) {
					highScore.RemoveAt (highScore.Count - 1);
				}
			}
			//We compare the highest value in the array here with the added score. If it is, then return true.
			//If not, return false.
			if (highScore [0] == cScore) {
				return true;
			} else {
				return false;
			}
		}
	}
}
