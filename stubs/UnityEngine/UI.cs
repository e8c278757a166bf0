// Stand-in for the game engine's UI components (UnityEngine.UI): what each one holds, and the
// listeners that a tap on a Button or the end of an edit in an InputField calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void RemoveAllListeners() { listeners.Clear(); }
            public int Count { get { return listeners.Count; } }
            public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }

        internal override Component CloneFor(GameObject target)
        {
            var b = (Button)base.CloneFor(target);
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
        /// <summary>What the scene's end-of-edit calls, with the text typed.</summary>
        public readonly List<Action<string>> onEndEdit = new List<Action<string>>();
    }

    public class GridLayoutGroup : Behaviour { }
}
