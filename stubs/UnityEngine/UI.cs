// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Image, Text and Slider (state and value events, nothing drawn).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
	}

	public class Image : Graphic {
	}

	public class Text : Graphic {
		[SerializeField] string m_Text = "";
		public virtual string text { get => m_Text; set => m_Text = value; }
	}

	public class Slider : MonoBehaviour {
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		public float value {
			get { return m_Value; }
			set {
				// In this stub the value is never rounded, unlike Unity's Slider, which rounds it
				// when wholeNumbers is set.
				float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
				if (v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}
}
