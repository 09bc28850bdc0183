/*
 * Picks one random entry at Start and applies its sprite, collider offset and collider size; the
 * three lists are indexed together, so they must line up.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelShiftScript : MonoBehaviour {

	public List<Sprite> spriteNames;
	public List<Vector2> offsetsCollider;
	public List<Vector2> sizeCollider;
	
	void Start () {
		if (spriteNames != null && spriteNames.Count > 0 ){
			int rand = Random.Range(0, spriteNames.Count);
			SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
			sr.sprite = spriteNames[rand];
			BoxCollider2D cl = transform.GetComponent<BoxCollider2D>();
			cl.offset = offsetsCollider[rand];
			cl.size = sizeCollider[rand];
		}
	}
	
	void Update () {
		
	}


}
