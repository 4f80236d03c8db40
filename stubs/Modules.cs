// A plain stand-in for the Unity engine (see README.md): its SceneManagement, EventSystems, UI, Video, TMPro.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        //what the host's side builds each scene with, by the scene's name
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        //the active scene's objects go, and the scene of that name is built anew
        public static void LoadScene(string sceneName)
        {
            GameObject.all.ToList().ForEach(g => g.Teardown());
            active = new Scene { name = sceneName };
            builders[sceneName]();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Action onClick;

        //a click selects the button and calls its handler, only while it is interactable
        public void Click()
        {
            if (interactable && gameObject.activeSelf)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
                onClick();
            }
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        readonly Dictionary<ushort, bool> muted = new Dictionary<ushort, bool>();

        public void SetDirectAudioMute(ushort trackIndex, bool mute) => muted[trackIndex] = mute;

        public bool GetDirectAudioMute(ushort trackIndex) => muted.GetValueOrDefault(trackIndex);
    }
}

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class TextMeshProUGUI : TextMeshPro
    {
    }
}
