// Small helpers for the scene builders: objects with components under a parent, texts, images and buttons.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Host
{
	public static class Make
	{
		/// <summary>
		/// Sets the parent with worldPositionStays false, so the new object's default local
		/// position, rotation and scale stay as values relative to that parent. The object is
		/// switched off only after it is parented, so passing active false leaves it inactive in
		/// its own right.
		/// </summary>
		public static GameObject Go(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			if (!active) go.SetActive(false);
			return go;
		}

		/// <summary>
		/// All the helpers below build on this. Each call makes one new object, and the caller gets
		/// the component back and reaches the object through gameObject.
		/// </summary>
		public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
		{
			return Go(name, parent, active).AddComponent<T>();
		}

		public static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
		{
			TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
			t.text = text;
			return t;
		}

		public static Image Image(string name, GameObject parent, bool active = true)
		{
			return Add<Image>(name, parent, active);
		}

		public static Button Button(string name, GameObject parent, UnityAction action = null)
		{
			Button b = Add<Button>(name, parent);
			// Each button gets an Image on its own object. When an action is given, it is the
			// first onClick listener.
			b.gameObject.AddComponent<Image>();
			if (action != null) b.onClick.AddListener(action);
			return b;
		}

		// A game button named after its type, e.g. "TAP_TO_PLAY".
		public static cButton GameButton(cButton.eButton type, GameObject parent)
		{
			Button b = Button(type.ToString(), parent);
			cButton c = b.gameObject.AddComponent<cButton>();
			c.m_ButtonType = type;
			b.onClick.AddListener(c.ButtonPressed);
			return c;
		}

		// A button that shows a page, e.g. a tab or a "skip" button.
		public static cUITab Tab(string name, GameObject parent, string page)
		{
			GameObject go = Button(name, parent).gameObject;
			cUITab t = go.AddComponent<cUITab>();
			t.m_PageName = page;
			return t;
		}

		public static GameObject Canvas(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = Go(name, parent, active);
			// The GraphicRaycaster lets graphics under this canvas receive pointer clicks.
			go.AddComponent<Canvas>();
			go.AddComponent<GraphicRaycaster>();
			return go;
		}

		/// <summary>
		/// The collider is a trigger unless told otherwise, and its center and size are local to
		/// its own object.
		/// </summary>
		public static BoxCollider Box(string name, GameObject parent, Vector3 center, Vector3 size, bool trigger = true)
		{
			BoxCollider b = Add<BoxCollider>(name, parent);
			b.center = center;
			b.size = size;
			b.isTrigger = trigger;
			return b;
		}
	}
}
