/*
 * Unmutes track 0 of this object's VideoPlayer while a collider is inside its trigger, and mutes
 * it on exit.
 */
using UnityEngine;
using UnityEngine.Video;

public class MuteVideo : MonoBehaviour
{
    VideoPlayer vid;

    void Start()
    {
        vid = this.gameObject.GetComponent<VideoPlayer>();
    }

    void OnTriggerEnter() 
    {
        vid.SetDirectAudioMute(0, false);
    }
    
    void OnTriggerExit() 
    {
        vid.SetDirectAudioMute(0, true);
    }
}
