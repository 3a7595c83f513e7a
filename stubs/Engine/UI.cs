// Stand-in for Unity's UI (UnityEngine.UI, and UnityEngine.Canvas): the widgets hold their state
// only and nothing is drawn. The console reads and drives them (Text.text, InputField.text, the
// sprite of an Image, Button.onClick and interactable).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        Sprite overrideSprite_;
        float fillAmount_ = 1;
        public Sprite sprite { get; set; }
        /// <summary>The sprite shown: the override when set, else sprite (as Unity's getter answers).</summary>
        public Sprite overrideSprite { get { return overrideSprite_ != null ? overrideSprite_ : sprite; } set { overrideSprite_ = value; } }
        public float fillAmount { get { return fillAmount_; } set { fillAmount_ = Math.Clamp(value, 0f, 1f); } }
        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s != null && s.rect.width > 0) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Slider : MonoBehaviour
    {
        float value_;
        public float value { get { return value_; } set { value_ = Math.Clamp(value, 0f, 1f); } }
    }

    public class Scrollbar : MonoBehaviour
    {
        float value_;
        public float value { get { return value_; } set { value_ = Math.Clamp(value, 0f, 1f); } }
    }

    /// <summary>Nothing scrolls: every item of the list is there for the console anyway.</summary>
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
