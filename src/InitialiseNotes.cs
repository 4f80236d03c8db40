/*
 * Runs a note-memory game over an array of note buttons, which start in the inactive colour with
 * their buttons disabled. Enter starts a round: it shuffles a working list of the notes, raises
 * the count to memorise, plays that many from the front of the list and enables the buttons. R
 * replays the same front of the list, and Space plays every note in array order with its own
 * colour. A button click calls PickNote, which logs the chosen note. Any playback reads whatever
 * order the latest shuffle left in notesList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitialiseNotes : MonoBehaviour
{
    [Header("Note Properties")]
    public GameObject[] notes;
    public Color[] colors;
    public Color inactiveColor;

    [Header("Control Properties")]
    private bool canStartGame;
    private bool canRepeatNotes;
    private int memoriseCount;
    private int guessIndex;
    private bool firstGuess;
    private bool secondGuess;
    private bool thirdGuess;
    private bool fourthGuess;
    private bool fifthGuess;
    private int firstGuessIndex;
    private int secondGuessIndex;
    private int thirdGuessIndex;
    private int fourthGuessIndex;
    private int fifthGuessIndex;

    [Header("Memory Properties")]
    private List<GameObject> notesList = new List<GameObject>();
    private List<GameObject> memoryNotesList = new List<GameObject>();

    private void Start()
    {        
        foreach (GameObject note in notes)
        {
            note.GetComponent<SpriteRenderer>().color = inactiveColor;
            // notesList is a separate list of the same notes, so shuffling it leaves the notes
            // array and its pairing with colors unchanged.
            notesList.Add(note);
        }

        // Enter starts a round only while this is set; StartMemoryGame clears it.
        canStartGame = true;

        DeactivateButtons();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return) && canStartGame == true)
        {
            StartMemoryGame();
        }

        if(Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(PlayAllNotes());
        }

        if(Input.GetKeyDown(KeyCode.R) && canRepeatNotes == true)
        {
            StartCoroutine(PlayMemoryNotes());
        }
    }

    IEnumerator PlayAllNotes()
    {
        for (int i = 0; i < notes.Length; i++)
        {
            SpriteRenderer spr = notes[i].GetComponent<SpriteRenderer>();
            // colors is indexed in step with notes, so it needs at least as many entries as there
            // are notes.
            spr.color = colors[i];
            
            AudioSource aS = notes[i].GetComponent<AudioSource>();
            aS.PlayOneShot(aS.clip);

            yield return new WaitForSeconds(1.5f);

            spr.color = inactiveColor;
        }
    }

    void StartMemoryGame()
    {
        canStartGame = false;

        Shuffle(notesList);

        // The count grows by one each round up to the number of notes, then wraps to 1; with 4
        // notes, rounds play 1, 2, 3, 4, 1, ... notes.
        if(memoriseCount < notesList.Count)
        {
            memoriseCount += 1;        
        }
        else
        {
            memoriseCount = 1;
        }

        Debug.Log("current count to memorise => " + memoriseCount);

        if(memoryNotesList.Contains(null))
        {
            for (int i = 0; i < memoriseCount; i++)
            {
                memoryNotesList.Add(notesList[i]);
            }

            Debug.Log("List of notes to memorise => " + string.Join(", ", memoryNotesList));
        }

        // Because the list was just shuffled, each round plays a fresh random sequence rather than
        // extending the previous one.
        StartCoroutine(PlayMemoryNotes());

        canRepeatNotes = true;

        ActivateButtons();
    }

    IEnumerator PlayMemoryNotes()
    {
        // This reads notesList, so pressing R replays the order from the latest shuffle.
        for (int i = 0; i < memoriseCount; i++)
        {
            AudioSource aS = notesList[i].GetComponent<AudioSource>();
            aS.PlayOneShot(aS.clip);

            Debug.Log("note played => " + notesList[i].name);

            yield return new WaitForSeconds(2f);
        }
    }

    public void PickNote()
    {
        //getting information from the button that was just pushed
        GameObject btn = EventSystem.current.currentSelectedGameObject;

		//getting index of the current button
		int selectedNoteIndex = Array.IndexOf(notes, btn);
        // IndexOf returns -1 when the selected object is not one of the notes.
        Debug.Log("index of note in notes[]: " + selectedNoteIndex);
        
        //getting name of the note that was pushed
        string selectedNoteName = btn.name;
        Debug.Log("you just clicked: " + selectedNoteName);

        // Clears the EventSystem selection so the button does not stay selected after being
        // pressed.
        EventSystem.current.SetSelectedGameObject(null);
       
    }

    /// <summary>
    /// Fisher-Yates shuffle in place: each position i swaps with a random index from i to the end,
    /// and integer Random.Range excludes its upper bound, so rand stays inside the list.
    /// </summary>
    void Shuffle<T>(List<T>inputList)
    {
        for (int i = 0; i < inputList.Count - 1; i++)
        {
            T temp = inputList [i];
            int rand = UnityEngine.Random.Range (i, inputList.Count);
            inputList [i] = inputList [rand];
            inputList [rand] = temp;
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
}
