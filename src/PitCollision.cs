/*
 * Counts tagged objects leaving this trigger and shows timed messages: success once ten balls have
 * left, and a warning whenever the player leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PitCollision : MonoBehaviour
{
    public GameObject messageSuccess;
    public GameObject messageWarning;
    private int ballCount;
    private int totalBalls = 10;

    void Start()
    {
        messageSuccess.SetActive(false);
        messageWarning.SetActive(false);
        ballCount = 0;
    }

    void OnTriggerExit(Collider other) 
    {
        if (other.gameObject.tag == "Ball")
        {
            ballCount += 1;
            Debug.Log("ball count = " + ballCount);

            // Equality, not >=, so success shows once, on the tenth ball; later exits only raise
            // the count.
            if(ballCount == totalBalls)
            {
                StartCoroutine(ShowMessage(messageSuccess));
            }
        } 

        if(other.gameObject.tag == "Player")
        {
            StartCoroutine(ShowMessage(messageWarning));
        }       
    }

    /// <summary>
    /// Shows a message for six seconds; overlapping calls each hide it when their own wait ends.
    /// </summary>
    IEnumerator ShowMessage(GameObject message)
    {
        message.SetActive(true);

        yield return new WaitForSeconds(6f);

        message.SetActive(false);
    }
}
