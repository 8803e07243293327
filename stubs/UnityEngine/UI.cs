/*
 * Stand-in for the Unity engine's UI, events and event system: the components keep their values
 * and raise their events as the engine's do; a click is a call to OnPointerClick. Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent {
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => calls.Add(call);

		public void RemoveAllListeners() => calls.Clear();

		public void Invoke() {
			foreach (var call in calls.ToList())
				call();
		}
	}

	[Serializable]
	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => calls.Add(call);

		public void Invoke(T0 arg0) {
			foreach (var call in calls.ToList())
				call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems {
	public class BaseEventData {
	}

	public class PointerEventData : BaseEventData {
		public Vector2 position, delta;
	}

	public interface IEventSystemHandler {
	}

	public interface IPointerClickHandler : IEventSystemHandler {
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;

		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite, overrideSprite;
		public float fillAmount = 1;
	}

	public class RawImage : Graphic {
		public Texture texture;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// eventData is ignored, so any pointer click counts here; Unity's Button reacts only to
		/// the left button.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) {
			if (interactable && isActiveAndEnabled)
				onClick.Invoke();
		}
	}

	public class Slider : Selectable {
		[Serializable]
		public class SliderEvent : UnityEvent<float> {
		}

		public float minValue, maxValue = 1;
		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField] float m_Value;

		public float value {
			get => m_Value;
			set {
				value = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value == value)
					return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}

		public float normalizedValue {
			get => Mathf.InverseLerp(minValue, maxValue, m_Value);
			set => this.value = Mathf.Lerp(minValue, maxValue, value);
		}
	}

	/// <summary>Turning one toggle of a group on turns the group's others off.</summary>
	public class Toggle : Selectable, IPointerClickHandler {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		public ToggleGroup group;
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;

		public bool isOn {
			get => m_IsOn;
			set {
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if (value && group != null)
					foreach (var other in Engine.objects.SelectMany(g => g.components).OfType<Toggle>().Where(t => t.group == group && t != this).ToList())
						other.isOn = false;
				onValueChanged.Invoke(value);
			}
		}

		/// <summary>A click switches the toggle, except that the one on in its group stays on.</summary>
		public void OnPointerClick(PointerEventData eventData) {
			// As with Button, the pressed pointer button is not checked here, while Unity's Toggle
			// answers only a left click.
			if (interactable && isActiveAndEnabled && !(isOn && group != null))
				isOn = !isOn;
		}
	}

	public class ToggleGroup : MonoBehaviour {
	}
}
