/*
 * Records a sequence of note-button clicks and plays it back. Each click sounds its note and
 * flashes its colour. After numberOfNotes clicks the buttons are disabled and the sequence replays
 * at one note per second. The list is then cleared and the buttons are re-enabled. The instruction
 * text fades out four seconds after Start. FlashColor finds each note's colour by its position in
 * notes, so noteColors must line up with that array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class TrackNotes : MonoBehaviour
{
    [Header("Note Object Properties")]
    public GameObject[] notes;
    public Color[] noteColors;
    public Color inactiveColor;

    [Header("UI Properties")]
    public TextMeshProUGUI instructions;

    [Header("Game Properties")]
    public int numberOfNotes = 5;
    private List<GameObject> notesPlayed = new List<GameObject>();

    void Start()
    {        
        foreach (GameObject note in notes)
        {
            note.GetComponent<SpriteRenderer>().color = inactiveColor;
        }

        StartCoroutine(HideText());
    }

    //called by button event
    //gets the name of the currently selected note and adds it to a list
    //checks the list lenght, once number of notes reached, play notes back in order
    public void NoteClicked()
    {
        GameObject clickedNote = EventSystem.current.currentSelectedGameObject;
        // The same button can be added more than once; repeats are replayed in click order.
        notesPlayed.Add(clickedNote);

        AudioSource aS = clickedNote.GetComponent<AudioSource>();
        aS.PlayOneShot(aS.clip);
        StartCoroutine(FlashColor(clickedNote));
        
        // Disabling the buttons at the limit stops clicks from adding to the list during playback.
        if(notesPlayed.Count == numberOfNotes)
        {
            DeactivateButtons();
            StartCoroutine(PlayNotes());
        }

        EventSystem.current.SetSelectedGameObject(null);
    }

    IEnumerator PlayNotes()
    {
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < notesPlayed.Count; i++)
        {
            AudioSource aS = notesPlayed[i].GetComponent<AudioSource>();
            aS.PlayOneShot(aS.clip);
            StartCoroutine(FlashColor(notesPlayed[i]));

            yield return new WaitForSeconds(1f);
        }

        // Clearing before re-enabling means the next round starts from an empty list.
        notesPlayed.Clear();
        ActivateButtons();
    }

    IEnumerator FlashColor(GameObject note)
    {
        int indexOfNote = Array.IndexOf(notes, note);         //gets the index in array of the current note        
        
        SpriteRenderer spr = note.GetComponent<SpriteRenderer>();
        float t;
        float fadeTime = 1f;

        for (t = 0.01f; t < fadeTime; t += 0.01f)
        {
            // Each step lerps from the already-changed colour, so most of the change happens early
            // and the colour is close to the target by the loop's end.
            spr.color = Color.Lerp(spr.color, noteColors[indexOfNote], t / fadeTime);
            yield return null;
        }

        // Holds the lit colour for half a second before fading back.
        yield return new WaitForSeconds(0.5f);

        for (t = 0.01f; t < fadeTime; t += 0.01f)
        {
            spr.color = Color.Lerp(spr.color, inactiveColor, t / fadeTime);
            yield return null;
        }
    }

    void ActivateButtons()
    {
        foreach (GameObject note in notes)
        {
            Button notesBtn = note.GetComponent<Button>();
            notesBtn.interactable = true;
        }
    }

    void DeactivateButtons()
    {
        foreach (GameObject note in notes)
        {
            Button notesBtn = note.GetComponent<Button>();
            notesBtn.interactable = false;    
        }
    }

    IEnumerator HideText()
    {
        // The instructions stay fully visible for four seconds before the fade begins.
        yield return new WaitForSeconds(4f);

        float fadeTime = 1f;
        Color textColor = instructions.color;

        for (float t = 0.01f; t < fadeTime; t += 0.01f)
        {
            // Alpha falls from near 1 to near 0 over about 100 frames, since t advances 0.01 per
            // frame.
            textColor.a = Mathf.Lerp(1f, 0f, t / fadeTime);
            instructions.color = textColor;
            yield return null;
        }
    }
}
