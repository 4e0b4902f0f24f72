// Stand-in for the Unity engine: UI, TextMeshPro, 2D lights, timelines, pointer events and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
    }
}

namespace UnityEngine.Playables
{
    /// <summary>Plays a timeline; the stand-in has no timeline to run, so Stop only marks it stopped.</summary>
    public class PlayableDirector : Behaviour
    {
        public bool stopped { get; private set; }

        public void Stop() => stopped = true;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>A pointer event; the host sends one to the clicked object's handlers.</summary>
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Calls its listeners in the order they were added, as the Inspector wires them.</summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray())
                listener();
        }
    }
}
