/*
 * Recycles a strip of cloud sprites: Start stores the children in hierarchy order, and each frame
 * a child whose local x is below -2300 is moved to 2233 right of the next child's x, with the last
 * child using the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CloudManager : MonoBehaviour {

	private List<GameObject> cloudSprites;


	void Start () {
		cloudSprites = new List<GameObject>();

		int childCount = transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			cloudSprites.Add(transform.GetChild(i).gameObject);
		}
		
	}
	
	void Update () {
		foreach (GameObject c in cloudSprites)
		{
			int pos = cloudSprites.IndexOf(c);
			if(c.transform.localPosition.x < -2300)
			{
				if (pos + 1 == cloudSprites.Count)
				{
					c.transform.localPosition = new Vector3(cloudSprites[0].transform.localPosition.x + 2233, c.transform.localPosition.y, c.transform.localPosition.z);
				}
				else
				{
					c.transform.localPosition = new Vector3(cloudSprites[pos + 1].transform.localPosition.x + 2233, c.transform.localPosition.y, c.transform.localPosition.z);
				}
			}
		}
	}
}
