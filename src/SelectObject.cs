using UnityEngine;

public class SelectObject : MonoBehaviour
{
    public GameObject[] objectList;                             //list of gameobjects to iterate through
    public GameObject currentObject;                            //the current gameobject
    private int i;

    //when the screen is clicked, set the current gameobject to false
    //set current gameobject to the next one from the list and set it to active
    void OnMouseDown()
    {
        // currentObject must be set in the inspector. The first click shows objectList[0], and
        // Update wraps the index once it passes the end.
        currentObject.SetActive(false);
        currentObject = objectList[i];
        currentObject.SetActive(true);
        i++;
    }

    //loop through the gameobjects in the list
    void Update()
    {
        if (i >= objectList.Length)
        {
            i = 0;
        }
    }
}
