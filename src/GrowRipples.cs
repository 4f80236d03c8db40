using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrowRipples : MonoBehaviour
{
    //animation properties
    public Animator anim;
    public Transform ripplesPosition;
    private Vector3 dotPosition;
    private Renderer dotRenderer;
    private BoxCollider2D dotCollider;

    //audio properties
    public AudioClip[] tones;
    public AudioSource toneSource;

    private void Start() 
    {
        dotPosition = this.gameObject.transform.position;
        dotRenderer = this.gameObject.GetComponent<Renderer>();
        dotCollider = this.gameObject.GetComponent<BoxCollider2D>();

        // The dot starts hidden and unclickable. WaitToShow reveals it after 3 seconds.
        dotRenderer.enabled = false;
        dotCollider.enabled = false;
        StartCoroutine(WaitToShow());
    }

    //set the renderers to false to stop animation from looping repeatedly on click
    //begin ripples animation at the specific location
    void OnMouseDown() 
    {
        Debug.Log("begin ripples");
        Debug.Log("current dot position: " + dotPosition);

        // The ripples play at the dot's stored position, kept in dotPosition rather than read back
        // from the transform.
        ripplesPosition.position = dotPosition;

        dotRenderer.enabled = false;
        dotCollider.enabled = false;

        toneSource.clip = tones[Random.Range(0, tones.Length)];
        toneSource.Play();

        // A normalized time of 0 restarts the clip from its first frame even if it is already
        // playing.
        anim.Play("ripples", -1, 0f);
    }

    //reset renderers to load state, set a new position for the ripples, animate at the new position
    public void ChangePosition()
    {
        Debug.Log("end ripples and set new position");

        // Bounds come from screen corners seen through the main camera, so the dot lands anywhere
        // visible. A camera tagged MainCamera is required.
        float randY = Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y);
        float randX = Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x);
        dotPosition = new Vector3(randX, randY);

        this.gameObject.transform.position = dotPosition;
        
        // At its new place the dot stays hidden for 3 seconds before it can be clicked again.
        StartCoroutine(WaitToShow()); 
    }

    IEnumerator WaitToShow()
    {
        yield return new WaitForSeconds(3f);

        dotRenderer.enabled = true;
        dotCollider.enabled = true;
    }
}
