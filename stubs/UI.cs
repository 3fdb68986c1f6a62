// Stand-in for Unity's UI (UnityEngine.UI) and EventSystems: the real UI system cannot run outside
// Unity, so these components only keep state, meshes are plain vertex lists and raycasts are
// rectangle tests on Buttons and Toggles.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class TextGenerator
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where it marks the generator's cached text as
        /// invalid so that the next generation is done in full.
        /// </summary>
        public void Invalidate()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float m_fillAmount = 1f;

        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }

        public float preferredWidth => sprite != null ? sprite.rect.width : 0f;

        public float preferredHeight => sprite != null ? sprite.rect.height : 0f;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        private TextGenerator generator;

        public TextGenerator cachedTextGenerator => generator ?? (generator = new TextGenerator());
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        private bool m_isOn;

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                if (value && group != null)
                {
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        // A tap flips the toggle, but one of a group that is on stays on and reports true again.
        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            // Neither interactable nor the pointer button is checked here, unlike Unity, which
            // ignores a click that is not from the left button or that reaches a toggle that is
            // inactive or not interactable.
            if (group != null && m_isOn)
            {
                onValueChanged.Invoke(true);
                return;
            }
            isOn = !isOn;
        }
    }

    // Turning one of its toggles on turns the others off.
    public class ToggleGroup : MonoBehaviour
    {
        public void NotifyToggleOn(Toggle toggle)
        {
            // Nothing checks that toggle belongs to this group, unlike Unity, which throws an
            // ArgumentException when it does not.
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other.group == this && other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    // Holds a triangle stream (three vertices per triangle). A list given to the constructor is kept,
    // not copied, so the host reads the modified mesh back from it.
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices;

        public VertexHelper() : this(new List<UIVertex>())
        {
        }

        public VertexHelper(List<UIVertex> stream)
        {
            vertices = stream ?? new List<UIVertex>();
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            if (ReferenceEquals(stream, vertices))
            {
                return;
            }
            stream.Clear();
            stream.AddRange(vertices);
        }

        public void Clear()
        {
            vertices.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            vertices.AddRange(stream);
        }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.UI;

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem system in FindObjectsOfType<EventSystem>())
                {
                    if (system.isActiveAndEnabled)
                    {
                        return system;
                    }
                }
                return null;
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (Selectable selectable in FindObjectsOfType<Selectable>())
            {
                if ((selectable is Button || selectable is Toggle) && selectable.gameObject.activeInHierarchy
                    && Contains(selectable.transform, eventData.position))
                {
                    raycastResults.Add(new RaycastResult { gameObject = selectable.gameObject });
                }
            }
        }

        // Centred on the world position; half-size is sizeDelta * |lossyScale| / 2, so scale 0 never hits.
        static bool Contains(Transform t, Vector2 point)
        {
            Vector2 size = ((RectTransform)t).sizeDelta;
            Vector3 scale = t.lossyScale;
            Vector3 centre = t.position;
            float halfWidth = size.x * Mathf.Abs(scale.x) / 2f;
            float halfHeight = size.y * Mathf.Abs(scale.y) / 2f;
            return halfWidth > 0f && halfHeight > 0f
                && Mathf.Abs(point.x - centre.x) <= halfWidth && Mathf.Abs(point.y - centre.y) <= halfHeight;
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
