/*
 * Loops the water pieces and passes lift on to them. Start lists the children in sibling order,
 * and goUp calls goUp on the waterScript of every child. Each frame, any child whose world x is
 * below -2600 is moved to 2789 right of the next child in the list, with the last wrapping to the
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

public class water_looper : MonoBehaviour {

    private List<GameObject> waterSprites;
    private int lenght=2800;

    // Use this for initialization
    void Start()
    {
        waterSprites = new List<GameObject>();
        var childCount = gameObject.transform.childCount;
       
        for (var i = 0; i < childCount; i++)
        {
            waterSprites.Add(transform.GetChild(i).gameObject);
        }
    }

    public void goUp()
    {
        for (var i = 0; i < transform.childCount; i++)
        {
            Debug.Log("HIJO " + i + "GOES UP");
            transform.GetChild(i).GetComponent<waterScript>().goUp();
        }
    }
    // Update is called once per frame
    void Update () {
        foreach (var item in waterSprites)
        {
            
            var idx = waterSprites.IndexOf(item);
            // World position is used here, whereas the cloud looper compares local position.
            if (item.transform.position.x < -2600.0f)
            {
                 if (idx + 1 == waterSprites.Count )
                {
                    item.transform.position = new Vector3(waterSprites[0].transform.position.x + 2789, item.transform.position.y, item.transform.position.z);
                }
                else
                {
                    item.transform.position = new Vector3(waterSprites[idx + 1].transform.position.x + 2789, item.transform.position.y, item.transform.position.z);
                }
              
            }
            
    }


}
}
