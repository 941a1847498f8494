// Stand-in for UnityEngine.EventSystems, .Events, .UI, .SocialPlatforms and .Animations: the
// pointer handlers a touch reaches, UnityEvent, and the namespaces src names.
// Own code, written from what src calls (see DESIGN.md).
using System;
using System.Collections.Generic;
using System.Linq;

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
    }

    /// <summary>What the event system does with touches: the object under a touch, as the
    /// cameras see it, gets the pointer handlers of the nearest object up its hierarchy.</summary>
    internal static class PointerEvents
    {
        static readonly Dictionary<int, PointerEventData> s_pressed = new Dictionary<int, PointerEventData>();

        static GameObject Under(Vector2 position)
        {
            foreach (Camera cam in Camera.allCameras.Reverse())
            {
                RaycastHit hit;
                if (Physics.Raycast(cam.ScreenPointToRay(position), out hit, cam.farClipPlane, cam.cullingMask)) return hit.collider.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Disabled handler components still receive events here, because this stub never checks
        /// whether a Behaviour is enabled. Unity's event system skips components that are not
        /// active and enabled.
        /// </summary>
        static T Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                T h = t.gameObject.GetComponents<T>().FirstOrDefault();
                if (h != null) return h;
            }
            return null;
        }

        /// <summary>
        /// Only the Began and Ended phases are handled here. A Canceled touch gets no up, click or
        /// exit event, and its entry stays in s_pressed until the same finger id begins again.
        /// Unity's touch input module treats a cancel as a release.
        /// </summary>
        internal static void Dispatch()
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    GameObject under = Under(touch.position);
                    var data = new PointerEventData { pointerEnter = under };
                    data.pointerPress = under;
                    s_pressed[touch.fingerId] = data;
                    Handler<IPointerEnterHandler>(under)?.OnPointerEnter(data);
                    Handler<IPointerDownHandler>(under)?.OnPointerDown(data);
                }
                else if (touch.phase == TouchPhase.Ended && s_pressed.ContainsKey(touch.fingerId))
                {
                    PointerEventData data = s_pressed[touch.fingerId];
                    s_pressed.Remove(touch.fingerId);
                    data.pointerEnter = Under(touch.position);
                    Handler<IPointerUpHandler>(data.pointerPress)?.OnPointerUp(data);
                    IPointerClickHandler click = Handler<IPointerClickHandler>(data.pointerPress);
                    if (click != null && click == Handler<IPointerClickHandler>(data.pointerEnter)) click.OnPointerClick(data);
                    Handler<IPointerExitHandler>(data.pointerPress)?.OnPointerExit(data);
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        readonly List<Action> m_calls = new List<Action>();
        public void AddListener(Action call) { m_calls.Add(call); }
        public void Invoke() { foreach (Action a in m_calls.ToArray()) a(); }
    }
}

namespace UnityEngine.UI { internal class Namespace { } }
namespace UnityEngine.SocialPlatforms { internal class Namespace { } }
namespace UnityEngine.Animations { internal class Namespace { } }
