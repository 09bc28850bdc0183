/*
 * Tag strings compared against prefab tags, such as the seagull check at spawn.
 */
using UnityEngine;

public class TagNamesScript : MonoBehaviour {
	public static string seagull = "Seagull";
	public static string coin = "Coin";
	public static string bottle = "Bottle";
}
