using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ChangeSpawner : MonoBehaviour
{
    public GameObject[] spawners;
    private int currentSpawner;
    public TextMeshProUGUI iconBan;     //icon to show to denote wait time
    public int clickDelay;              //how long the player should wait to change spawners
    private float lastClicked;

    void Start()
    {
        foreach (GameObject spawner in spawners)
        {
            spawner.SetActive(false);
        }

        // currentSpawner starts at 0, so only the first spawner in the array is active. An empty
        // array throws here.
        spawners[currentSpawner].SetActive(true);

        StartCoroutine(CountdownToClick());

        // Starting at 0 blocks clicks for the first clickDelay seconds, which matches the icon
        // shown by the countdown above.
        lastClicked = 0;
    }

    //change spawner if the player is clicking well past the delay
    private void Update() 
    {
        // The comparison is strict and clickDelay is whole seconds. With clickDelay 3 and the last
        // click at 10, clicks count only after 13.
        if(Time.time > (lastClicked + clickDelay) && Input.GetMouseButtonDown(0))
        {
            lastClicked = Time.time;

            spawners[currentSpawner].SetActive(false);

            currentSpawner++;

            if(currentSpawner >= spawners.Length)
            {
                currentSpawner = 0;
            }

            spawners[currentSpawner].SetActive(true);

            StartCoroutine(CountdownToClick());
        }    
    }

    IEnumerator CountdownToClick()
    {
        iconBan.gameObject.SetActive(true);

        yield return new WaitForSeconds(clickDelay);

        iconBan.gameObject.SetActive(false);
    }
}
