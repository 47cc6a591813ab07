// Stand-in for the Unity engine: the UI components, their value-changed events and the pointer
// event interfaces. There is no renderer; the host delivers clicks, drags and values.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> call in listeners.ToArray())
            {
                call(arg);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerEnter;
        public GameObject pointerDrag;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text = string.Empty;
        public bool readOnly;
    }

    /// <summary>Setting a new value raises onValueChanged, from code as from the player.</summary>
    public class Toggle : Selectable
    {
        bool _isOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn { get { return _isOn; } set { if (_isOn != value) { _isOn = value; onValueChanged.Invoke(value); } } }
    }

    public class Slider : Selectable
    {
        float _value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        /// <summary>
        /// Any float is stored, with no bounds; Unity's Slider clamps the value between minValue
        /// and maxValue.
        /// </summary>
        public float value { get { return _value; } set { if (_value != value) { _value = value; onValueChanged.Invoke(value); } } }
    }

    public class Dropdown : Selectable
    {
        int _value;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        public int value { get { return _value; } set { if (_value != value) { _value = value; onValueChanged.Invoke(value); } } }
    }

    public class LayoutElement : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in for the ad service: no ad is fetched; the placement shown is printed.</summary>
    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            // Always true here; Unity Ads answers per placement.
            return true;
        }

        public static void Show(string placementId)
        {
            Debug.Log("Advertisement.Show : " + placementId);
        }
    }
}
