// Stand-in for UnityEngine.EventSystems, .Events, .UI, .SocialPlatforms and .Animations: the
// pointer handlers a touch reaches, UnityEvent, and the namespaces src names.
// Own code, written from what src calls (see DESIGN.md).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public GameObject pointerEnter, pointerPress;
        public Vector2 position, pressPosition;
        public int pointerId;
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        readonly List<Action> m_calls = new List<Action>();
        public void AddListener(Action call) { m_calls.Add(call); }
        public void RemoveAllListeners() { m_calls.Clear(); }
        public void Invoke() { foreach (Action a in m_calls.ToArray()) a(); }
    }
}

namespace UnityEngine.UI { internal class Namespace { } }
namespace UnityEngine.SocialPlatforms { internal class Namespace { } }
namespace UnityEngine.Animations { internal class Namespace { } }
