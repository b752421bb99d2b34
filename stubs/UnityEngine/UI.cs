// A plain stand-in for the game engine's UI: events (UnityEngine.Events), pointer interfaces
// (UnityEngine.EventSystems) and the widgets (UnityEngine.UI). Nothing is drawn; buttons, toggles and
// sliders answer clicks and value changes, and layout groups place their children.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        internal UnityEventBase Copy() => (UnityEventBase)MemberwiseClone();

        public void RemoveAllListeners() => calls.Clear();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            foreach (Delegate d in calls.ToArray()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in calls.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Any click fires onClick here, because this PointerEventData carries no button; Unity's
        /// Button reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on = true;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;

        /// <summary>
        /// Only setting value clamps it here; Unity also clamps the value again when minValue or
        /// maxValue change, which this stub does not.
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }

        /// <summary>
        /// All active children go in one row, each at its index times the cell width plus spacing,
        /// with y left as it was and no padding or wrapping; Unity's grid fills rows and sizes each
        /// child to cellSize.
        /// </summary>
        public void SetLayoutHorizontal()
        {
            int i = 0;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                child.localPosition = new Vector3(i++ * (cellSize.x + spacing.x), child.localPosition.y, child.localPosition.z);
            }
        }
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public void SetLayoutHorizontal()
        {
            float x = 0;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                child.localPosition = new Vector3(x, child.localPosition.y, child.localPosition.z);
                x += (child as RectTransform)?.sizeDelta.x ?? 0;
            }
        }
    }
}
