/*
 * Sends any Ball-tagged object that enters this trigger back to (0, 10, 0).
 */
using UnityEngine;

public class ResetBall : MonoBehaviour
{
    void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject.tag == "Ball")
        {
            Debug.Log(other.name + " went out of bounds");
            other.gameObject.transform.position = new Vector3(0, 10f, 0);
        }
    }
}
