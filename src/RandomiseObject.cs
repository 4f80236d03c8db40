using UnityEngine;

public class RandomiseObject : MonoBehaviour
{
    private Rigidbody2D rb;

    //physics control
    [Header("Physics Settings")]
    public float dragMin;                       //amount of drag to apply to the gameobject's rigid body
    /// <summary>
    /// The float range includes both ends. Equal min and max give a fixed drag.
    /// </summary>
    public float dragMax;                       //amount of drag to apply to the gameobject's rigid body

    //colouring control
    [Header("Color Settings")]
    private Renderer rend;
    public bool canChangeColor;
    public Color[] objectColors;

    //get information about the gameobject
    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        // Setting rend.material gives this object its own material copy. objectColors must not be
        // empty while canChangeColor is on.
        rend = this.gameObject.GetComponent<Renderer>();

        //set a random drag for the object
        rb.drag = Random.Range(dragMin, dragMax);

        //if gameobject has been set to change colour
        if(canChangeColor == true)
        {
            //applies a random colour from the colours array
            rend.material.color = objectColors[Random.Range(0, objectColors.Length)];
        }
    }
}
