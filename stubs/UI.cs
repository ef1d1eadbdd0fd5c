// Stand-in for the Unity engine: UI components and events. No engine runs here; nothing is drawn or sounded.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		internal List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { calls.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction a in calls.ToArray())
			{
				a();
			}
		}
	}

	public class UnityEvent<T0>
	{
		internal List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> a in calls.ToArray())
			{
				a(arg0);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// A copy gets its own event with the same listeners.
		internal override void OnCloned()
		{
			var e = new ButtonClickedEvent();
			e.calls.AddRange(onClick.calls);
			onClick = e;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float v;
		public float minValue;
		public float maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();

		// A new value is kept between minValue and maxValue; a change fires onValueChanged.
		public float value
		{
			get { return v; }
			set
			{
				value = Mathf.Clamp(value, minValue, maxValue);
				if (v != value)
				{
					v = value;
					onValueChanged.Invoke(v);
				}
			}
		}

		internal override void OnCloned()
		{
			var e = new SliderEvent();
			e.calls.AddRange(onValueChanged.calls);
			onValueChanged = e;
		}
	}
}
