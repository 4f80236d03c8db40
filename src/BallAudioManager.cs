/*
 * Plays a collision sound from this object's AudioSource, picking the clip and volume from the tag
 * of whatever it hits.
 */
using UnityEngine;

public class BallAudioManager : MonoBehaviour
{
    AudioSource aS;
    public AudioClip ballHitAudio;
    public AudioClip wallHitAudio;

    void Start()
    {
        // The AudioSource is fetched once in Start, so the object needs one before its first
        // collision.
        aS = this.gameObject.GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Ball")
        {
            if(aS.isPlaying.Equals(ballHitAudio) == false)
            {
                aS.PlayOneShot(ballHitAudio, 0.6f);
            }
        }
        // Objects tagged neither "Ball" nor "Wall" make no sound; wall hits play quieter than ball
        // hits.
        if(collision.gameObject.tag == "Wall")
        {
            if(aS.isPlaying.Equals(wallHitAudio) == false)
            {
                aS.PlayOneShot(wallHitAudio, 0.3f);
            }
        }
    }
}
