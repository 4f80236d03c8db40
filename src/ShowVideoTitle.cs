/*
 * Fades a world-space title in when a collider enters this trigger and fades it out when the
 * collider leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ShowVideoTitle : MonoBehaviour
{
    public bool videoInView;
    public TextMeshPro videoTitle;
    public Color visibleColor;
    public Color hiddenColor;
    private float fadeTime = 2f;

    void Start()
    {
        videoTitle.color = hiddenColor;
    }

    void OnTriggerEnter()
    {
        StartCoroutine(ShowText());
    }

    void OnTriggerExit()
    {
        StartCoroutine(HideText());
    }

    IEnumerator ShowText()
    {
        float t;

        // t advances by 0.01 per frame, not by elapsed time, so each fade lasts about 200 frames
        // at any frame rate; t / fadeTime runs from 0.005 to just under 1.
        for (t = 0.01f; t < fadeTime; t += 0.01f)
        {
            videoTitle.color = Color.Lerp(hiddenColor, visibleColor, t / fadeTime);
            yield return null;
        }       
    }

    IEnumerator HideText()
    {
        float t;

        // Mirrors ShowText, with the colours swapped.
        for (t = 0.01f; t < fadeTime; t += 0.01f)
        {
            videoTitle.color = Color.Lerp(visibleColor, hiddenColor, t / fadeTime);
            yield return null;
        }
    }
}
