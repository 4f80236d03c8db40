using UnityEngine;

public class FadeObject : MonoBehaviour
{
    private Renderer obj;
    private Color objColor;
    private float newAlpha;
    public float fadeSpeed;
    private bool hitGround;
    private float startTime;

    //get information about the gameobject
    void Start()
    {
        obj = this.gameObject.GetComponent<Renderer>();
        objColor = obj.material.color;
    }

    //check if hitGround set to true and fade alpha
    void Update() 
    {
        if(hitGround == true)
        {
            FadeAlpha();
        }
    }

    //if gameobject collides with object tagged as ground, set hitGround to true and record timecode
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Ground")
        {
            startTime = Time.time;
            hitGround = true;
        }
    }

    //set a new starting alpha over time and update the colour of the renderer
    //if the alpha is 0, destroy the gameobject
    void FadeAlpha()
    {
        // t grows from 0 at landing. With fadeSpeed 0.5 the object is fully transparent 2 seconds
        // after touching the ground.
        float t = (Time.time - startTime) * fadeSpeed;
        newAlpha = Mathf.Lerp(1.0f, 0.0f, t);
        objColor.a = newAlpha;
        obj.material.color = objColor;

        // Lerp clamps t to 1, so alpha reaches exactly 0 and the equality holds.
        if (newAlpha == 0)
        {
            Destroy(this.gameObject);
        }
    }

    void OnDestroy() 
    {
        // Reading .material gave this object its own material copy, so the copy is destroyed along
        // with the object.
        Destroy(obj.material);
    }
}
