// Stands in for the Unity engine: UnityEngine.EventSystems (event system, pointer data, handler interfaces, UIBehaviour).
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class BaseEventData
	{
		/// <summary>
		/// The event system passed in is dropped here, whereas Unity's event data keeps it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter, pointerPress;
		public Vector2 position;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold = 10;
		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (current == this) current = null; }
	}

	public abstract class BaseRaycaster : UIBehaviour { }
}
