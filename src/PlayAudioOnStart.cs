using UnityEngine;

public class PlayAudioOnStart : MonoBehaviour
{
    AudioSource aS;

    // Start is called before the first frame update
    void Start()
    {
        // Requires an AudioSource on this object and plays its assigned clip once when Start runs.
        aS = this.gameObject.GetComponent<AudioSource>();
        aS.Play();
    }
}
