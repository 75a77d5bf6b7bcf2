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
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public bool used { get; private set; }
		public void Use() { used = true; }
		public GameObject selectedObject { get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; } }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter, pointerPress, pointerDrag;
		public bool dragging;
		public int pointerId, clickCount = 1;
		public Vector2 position, delta, pressPosition;
		public InputButton button;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold = 10;
		GameObject m_Selected;
		public GameObject currentSelectedGameObject { get { return m_Selected; } }
		public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }
		public bool IsPointerOverGameObject() { return false; }
		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (current == this) current = null; }
	}

	public abstract class BaseRaycaster : UIBehaviour { }
}
