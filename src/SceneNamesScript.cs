/*
 * Scene names passed to SceneManager.LoadScene by the menu and game scripts.
 */
using UnityEngine;

public class SceneNamesScript : MonoBehaviour {
	public static string Menu = "MenuScene"; 
	public static string Game = "testScene";
}
