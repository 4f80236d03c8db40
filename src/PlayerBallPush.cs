/*
 * Pushes rigidbodies that this CharacterController walks into and plays a hit sound.
 */
using UnityEngine;

public class PlayerBallPush : MonoBehaviour
{
    public float forceMagnitude;
    public AudioSource ballAudioSource;
    public AudioClip ballHitClip;

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;
        if (body != null)
        {
            Vector3 forceDirection = hit.gameObject.transform.position - transform.position;
            // Zeroing y keeps the push horizontal, so a ball is shoved along the ground rather
            // than lifted or pressed into it.
            forceDirection.y = 0;
            forceDirection.Normalize();

            body.AddForceAtPosition(forceDirection * forceMagnitude, transform.position, ForceMode.Impulse);

            // Skips the clip while the source is still playing, so repeated contacts do not stack
            // sounds.
            if(ballAudioSource.isPlaying is false)
            {
                ballAudioSource.PlayOneShot(ballHitClip);
            }
        }
    }
}
