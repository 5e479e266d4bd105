// Stand-in for the Unity engine: UI components, each on its own GameObject, and their events.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        Action<T0> calls;

        public void AddListener(Action<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        // A new value calls the listeners
        public float value
        {
            get => current;
            // Any value is stored, unlike Unity's Slider, which clamps to its range, 0 to 1 by
            // default.
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
