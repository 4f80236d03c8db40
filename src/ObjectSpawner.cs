using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    //spawn properties
    [Header("Spawn Properties")]
    public GameObject objectToSpawn;                    //object to spawn in the scene
    public float spawnTime;                             //how often to spawn the object
    [Header("Object Scale")]
    public float sizeMin;                               //min random size for the object
    /// <summary>
    /// The float range includes both ends, so equal min and max give every object the same size.
    /// </summary>
    public float sizeMax;                               //max random size for the object
    public bool isAsymmetrical;                         //allow object to be different shape or size             

    //background spawn properties
    [Header("Object Position")]
    public float positionMin;                           //min x-axis position to spawn the object
    /// <summary>
    /// The float Random.Range includes both ends, so positionMax itself can be chosen. Equal min
    /// and max fix the x position.
    /// </summary>
    public float positionMax;                           //max x-axis position to spawn the object
    [Header("Background Properties")]
    public SpriteRenderer backgroundObject;             //gameobject with sprite renderer that contains the background
    public Sprite backgroundGradient;                   //new image to replace the background with

    //audio control
    [Header("Sound")]
    public AudioSource[] audioSources;                  //list of audiosource's in the scene

    /// <summary>
    /// Background, sound and spawning all restart every time the component is enabled, not just
    /// once.
    /// </summary>
    private void OnEnable() 
    {
        backgroundObject.sprite = backgroundGradient;   //replace new sprite with current sprite

        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.mute = false;
        }
        
        // Deactivating the game object stops this coroutine, so each activation starts one fresh
        // loop.
        StartCoroutine(SpawnObject());                  //run function to instantiate new object
    }

    //loop through each item in the list of audios and turn it off
    //prevents background audio from playing when window is closed
    private void OnDisable() 
    {
        foreach (AudioSource audioSource in audioSources)
        {
            // Sources can already be destroyed when OnDisable runs during scene unload. The check
            // skips them.
            if(audioSource != null)
            {
                audioSource.mute = true;
            }
        }   
    }

    /// <summary>
    /// Endless loop that spawns one object every spawnTime seconds at height 10, with a random z
    /// within ±0.5. A spawnTime of 0 spawns once per frame.
    /// </summary>
    public IEnumerator SpawnObject()
    {
        //go into infinite loop
        while(true)     
        {
            //set the x-axis random
            float randomXPosition = Random.Range(positionMin, positionMax);

            //instantiate the object at a location above a rotation at 0 in world space
            var newObject = Instantiate(objectToSpawn, new Vector3(randomXPosition, 10f, Random.Range(-0.5f, 0.5f)), Quaternion.identity);   

            //set choose a random n for both the x, y and z axis in scale
            float randomScale = Random.Range(sizeMin, sizeMax);                         //sets the scale to a random value between max and min
            // Drawn even for symmetrical objects. Only the y axis uses it, so x and z always
            // match.
            float randomScaleA = Random.Range(sizeMin, sizeMax);                        //determine a random size for an asymmetrical object, such as a square
                                                                
            //check if the object has been set to have an asymmetrical scale
            if(isAsymmetrical) 
            {
                newObject.transform.localScale = new Vector3(randomScale, randomScaleA, randomScale);      //applies the random scale to x, y and z axis
            }
            //check that object has been set to a symmetrical scale
            else
            {
                newObject.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
            }

            //wait for the length of the spawn time 
            yield return new WaitForSeconds(spawnTime);                                 
        }
    }
}
