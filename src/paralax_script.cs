/*
 * Recycles its child sprites in a horizontal loop. Start lists the children in sibling order. Each
 * frame, any child whose local x is below -3480 is moved to 2666 right of the next child in the
 * list, with the last wrapping to the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class paralax_script : MonoBehaviour
{
    private List<GameObject> cloudSprites;
    // Use this for initialization
    void Start()
    {
        cloudSprites = new List<GameObject>();
        var childCount = gameObject.transform.childCount;
        for (var i = 0; i < childCount; i++)
        {
            cloudSprites.Add(transform.GetChild(i).gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach (var item in cloudSprites)
        {
            var idx = cloudSprites.IndexOf(item);
            if (item.transform.localPosition.x < -3480.0f)
            {
                // The last sprite is placed after the first; with three sprites, index 2 goes 2666
                // right of index 0.
                if (idx + 1 == cloudSprites.Count)
                {
                    item.transform.localPosition = new Vector3(cloudSprites[0].transform.localPosition.x + 2666, item.transform.localPosition.y, item.transform.localPosition.z);
                }
                else
                {
                    item.transform.localPosition = new Vector3(cloudSprites[idx + 1].transform.localPosition.x + 2666, item.transform.localPosition.y, item.transform.localPosition.z);
                }

            }

        }

    }
}
