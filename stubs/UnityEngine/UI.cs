// Stand-in for Unity's UI, event system and events (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): the UI components hold their values; UnityEvent calls its listeners.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>
    /// In this stub Button has no onClick event, unlike Unity's Button, whose onClick UnityEvent
    /// fires on each click.
    /// </summary>
    public class Button : MonoBehaviour { }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface ISelectHandler
    {
        void OnSelect( BaseEventData eventData );
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener( UnityAction call ) { listeners.Add( call ); }

        public void Invoke()
        {
            foreach( UnityAction call in listeners.ToArray() ) call();
        }
    }
}
