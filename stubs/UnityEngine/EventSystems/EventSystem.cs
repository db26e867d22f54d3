// Stand-in for Unity's event system (UnityEngine.EventSystems): the host says which UI object the
// pointer is on; pointer enter and exit reach its handlers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Engine.Live<EventSystem>(false).FirstOrDefault(system => system.enabled);

        /// <summary>The UI object that the pointer is on, if any.</summary>
        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults)
        {
            var target = Engine.PointerTarget;
            if (target != null && target.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = target });
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
