// Stand-in for the Unity engine: Canvas, CanvasGroup and the UnityEngine.UI components (value holders; events really call their listeners; nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        Material m_Material;
        /// <summary>
        /// A missing material gives a new one built on a null shader in this stub, unlike Unity,
        /// whose Graphic returns its default UI material.
        /// </summary>
        public Material material { get => m_Material ?? (m_Material = new Material((Shader)null)); set => m_Material = value; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        float m_FillAmount = 1f;

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        Image m_Image;

        // The Image on the same object unless another is set, as the editor sets up a new button.
        public Image image { get => m_Image != null ? m_Image : (m_Image = GetComponent<Image>()); set => m_Image = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn = true;

        // A change calls the listeners, as the engine's toggle does.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        float m_MinValue, m_MaxValue = 1f, m_Value;

        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }

        // Kept within the range.
        public float value
        {
            get => m_Value;
            set
            {
                // Setting the value calls no listeners in this stub, which has no onValueChanged
                // event, unlike Unity's Slider.
                value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                m_Value = value;
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class HorizontalLayoutGroup : UIBehaviour { }

    public class Outline : UIBehaviour { }

    public class GraphicRaycaster : UIBehaviour { }
}
