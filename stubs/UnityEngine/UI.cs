// Stands in for the Unity engine: canvases and UnityEngine.UI components (they hold values; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
	}

	public sealed class CanvasGroup : Behaviour
	{
		internal float m_Alpha = 1f;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector3 world = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, Vector3.Dot(rect.position - cam.transform.position, cam.transform.forward))) : (Vector3)screenPoint;
			return rect.rect.Contains((Vector2)rect.InverseTransformPoint(world));
		}
		/// <summary>
		/// The canvas is ignored and nothing is rounded in this stub, unlike Unity, which snaps the
		/// rect to whole pixels when the canvas is pixel-perfect.
		/// </summary>
		public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) { return rectTransform.rect; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		internal Color m_Color = Color.white;
		internal Material m_Material;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		/// <summary>
		/// An unset material gives null in this stub, unlike Unity, which falls back to the
		/// graphic's default material.
		/// </summary>
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Filled }
		public enum FillMethod { Radial360 }
		public Sprite sprite;
		public Type type;
		public FillMethod fillMethod = FillMethod.Radial360;
		public int fillOrigin;
		public bool fillClockwise = true;
		internal float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		internal string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier;
		public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f }; } }
	}

	public class Selectable : UIBehaviour
	{
		internal bool m_Interactable = true;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
				if (g != null && g.enabled && g.ignoreParentGroups) break;
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		internal ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
	}

	public class Slider : Selectable, IPointerDownHandler
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public bool wholeNumbers;
		internal float m_MinValue, m_MaxValue = 1f, m_Value;
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
		public virtual float value
		{
			get { return m_Value; }
			set
			{
				float n = Mathf.Clamp(value, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
				if (wholeNumbers) n = Mathf.Round(n);
				if (m_Value == n) return;
				m_Value = n;
				onValueChanged.Invoke(n);
			}
		}
		// A press on the track (a typed click has no position): the value steps to the next whole number, wrapping at maxValue.
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) value = Mathf.Floor(m_Value) + 1f > m_MaxValue ? m_MinValue : Mathf.Floor(m_Value) + 1f;
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public float decelerationRate = 0.135f;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		/// <summary>
		/// Velocity, inertia and decelerationRate are only held here, and nothing moves the content
		/// between frames. Unity keeps scrolling the content after a drag.
		/// </summary>
		public Vector2 velocity;
		float Range(int axis)
		{
			RectTransform view = viewport != null ? viewport : transform as RectTransform;
			return content != null && view != null ? content.rect.size[axis] - view.rect.size[axis] : 0f;
		}
		float Get(int axis)
		{
			float r = Range(axis);
			if (content == null || r <= 0f) return 0f;
			float p = content.anchoredPosition[axis];
			return axis == 0 ? -p / r : 1f - p / r;
		}
		void Set(int axis, float v)
		{
			if (content == null) return;
			float r = Mathf.Max(0f, Range(axis));
			Vector2 p = content.anchoredPosition;
			p[axis] = axis == 0 ? -v * r : (1f - v) * r;
			if (p == content.anchoredPosition) return;
			content.anchoredPosition = p;
			onValueChanged.Invoke(new Vector2(Get(0), Get(1)));
		}
		public float horizontalNormalizedPosition { get { return Get(0); } set { Set(0, value); } }
		public float verticalNormalizedPosition { get { return Get(1); } set { Set(1, value); } }
	}

	public class GraphicRaycaster : BaseRaycaster { }

	public abstract class LayoutGroup : UIBehaviour { }

	public abstract class BaseVertexEffect : UIBehaviour
	{
		public abstract void ModifyVertices(List<UIVertex> verts);
	}
}
