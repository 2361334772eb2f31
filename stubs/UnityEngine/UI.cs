// Stand-in for the Unity engine (UnityEngine): its UI — UnityEngine.UI (Graphic, Text, Image, RawImage, Selectable,
// Button, Toggle, ToggleGroup, ScrollRect, LayoutElement, LayoutRebuilder), UnityEngine.Events (UnityAction,
// UnityEvent) and UnityEngine.EventSystems (the pointer click a host uses to press a Button or Toggle).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>
	/// Listeners live in a serialized array that is replaced, never changed in place, on every add or remove: a clone made
	/// by Instantiate keeps the prefab's listeners even if the array is copied by reference, later changes to either event
	/// stay apart, and an Invoke runs the listeners present when it started (as Unity does).
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] private Delegate[] m_Calls = new Delegate[0];
		[SerializeField] private PersistentCall[] m_PersistentCalls = new PersistentCall[0];

		/// <summary>
		/// Wires a method of a target by name, as a scene file does; a copy made by Instantiate calls the copy of
		/// the target. Without arguments, a one-parameter method gets the event's own argument (a Toggle's isOn).
		/// </summary>
		public void AddPersistentListener(Object target, string methodName, params object[] arguments)
		{
			Array.Resize(ref m_PersistentCalls, m_PersistentCalls.Length + 1);
			m_PersistentCalls[m_PersistentCalls.Length - 1] = new PersistentCall { target = target, methodName = methodName, arguments = arguments };
		}

		protected void InvokePersistent(object eventArgument)
		{
			foreach (PersistentCall call in m_PersistentCalls)
			{
				if (call.target == null) continue;
				object[] args = call.arguments.Length > 0 ? call.arguments : null;
				var method = Engine.FindMethod(call.target.GetType(), call.methodName, call.arguments.Length);
				if (method == null && args == null && eventArgument != null) { method = Engine.FindMethod(call.target.GetType(), call.methodName, 1); args = new[] { eventArgument }; }
				if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
				try { method.Invoke(call.target, args); }
				catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}

		protected Delegate[] calls { get { return m_Calls ?? new Delegate[0]; } }

		protected void AddCall(Delegate call)
		{
			if (call == null)
				return;
			Delegate[] list = calls;
			Array.Resize(ref list, list.Length + 1);
			list[list.Length - 1] = call;
			m_Calls = list;
		}

		protected void RemoveCall(Delegate call)
		{
			m_Calls = Array.FindAll(calls, c => !c.Equals(call));
		}
	}

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object[] arguments;
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }

		public void Invoke()
		{
			InvokePersistent(null);
			foreach (Delegate call in calls)
				((UnityAction)call)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) { InvokePersistent(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class EventSystem : MonoBehaviour
	{
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>Base of the visible UI elements; there is no drawing, only the state the code reads and sets.</summary>
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Text : Graphic
	{
		[SerializeField] private string m_Text = string.Empty;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
	}

	public class Image : Graphic
	{
		[SerializeField] private Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	public class RawImage : Graphic
	{
		[SerializeField] private Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class Selectable : MonoBehaviour
	{
		[SerializeField] private bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		/// <summary>Unity's IsActive() && IsInteractable(): a press only counts on an active, enabled, interactable control.</summary>
		protected bool CanPress()
		{
			return this != null && enabled && gameObject.activeInHierarchy && m_Interactable;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } }

		/// <summary>A user's click (the host calls it): runs onClick when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (CanPress())
				m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] private ToggleGroup m_Group;
		[SerializeField] private bool m_IsOn;

		/// <summary>Setting a new value runs onValueChanged; turning on a toggle of a group turns the others off.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if (m_Group != null && IsLive(m_Group) && IsLive(this) && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public ToggleGroup group
		{
			set { SetGroup(value); }
		}

		/// <summary>A user's click (the host calls it): flips isOn when the toggle is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (CanPress())
				isOn = !isOn;
		}

		private static bool IsLive(Behaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		/// <summary>As in Unity, a live toggle joins its group, and one that is on turns the group's others off.</summary>
		private void SetGroup(ToggleGroup newGroup)
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
			m_Group = newGroup;
			if (m_Group != null && IsLive(this))
			{
				m_Group.RegisterToggle(this);
				if (m_IsOn)
					m_Group.NotifyToggleOn(this);
			}
		}

		private void OnEnable()
		{
			SetGroup(m_Group);
		}

		private void OnDisable()
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
		}
	}

	/// <summary>Radio behaviour for the toggles that name it as their group (tabs, control and language choices).</summary>
	public class ToggleGroup : MonoBehaviour
	{
		[SerializeField] private bool m_AllowSwitchOff;
		private readonly System.Collections.Generic.List<Toggle> m_Toggles = new System.Collections.Generic.List<Toggle>();

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } }

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		public bool AnyTogglesOn()
		{
			return m_Toggles.Exists(t => t.isOn);
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in m_Toggles.ToArray())
				if (other != toggle)
					other.isOn = false;
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		[SerializeField] private float m_VerticalNormalizedPosition = 1f;

		/// <summary>0 = bottom, 1 = top. Nothing is laid out, so the position is only kept.</summary>
		public float verticalNormalizedPosition { set { m_VerticalNormalizedPosition = value; } }
	}

	public class LayoutElement : MonoBehaviour
	{
		[SerializeField] private float m_FlexibleWidth = -1f;

		public float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
	}

	public static class LayoutRebuilder
	{
		/// <summary>No layout is computed here, so there is nothing to rebuild.</summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}
