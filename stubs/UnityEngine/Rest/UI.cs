// Stand-in for Unity's uGUI: UnityEngine.EventSystems.UIBehaviour and UnityEngine.UI's Graphic,
// Image, RawImage, Text, Selectable and Button, plus UnityEngine.Canvas. Nothing is drawn: they
// keep the values the code gives them. A Button's onClick listeners are wired by the host, as
// scene data would wire them; Press() is the host's click.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>Enabled and on an active object.</summary>
        public virtual bool IsActive()
        {
            return enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        private Color _color = Color.white;

        public Color color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        /// <summary>The object's transform, which on a UI object the host makes a RectTransform.</summary>
        public RectTransform rectTransform
        {
            get
            {
                return transform as RectTransform;
            }
        }
    }

    public class Image : Graphic
    {
        private Sprite _sprite;
        private float _fillAmount = 1f;

        public Sprite sprite
        {
            get
            {
                return _sprite;
            }
            set
            {
                _sprite = value;
            }
        }

        /// <summary>Kept between 0 and 1, as Unity clamps it.</summary>
        public float fillAmount
        {
            get
            {
                return _fillAmount;
            }
            set
            {
                _fillAmount = Mathf.Clamp01(value);
            }
        }
    }

    public class RawImage : Graphic
    {
        private Texture _texture;
        private Rect _uvRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get
            {
                return _texture;
            }
            set
            {
                _texture = value;
            }
        }

        public Rect uvRect
        {
            get
            {
                return _uvRect;
            }
            set
            {
                _uvRect = value;
            }
        }
    }

    public class Text : Graphic
    {
        private string _text = "";

        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get
            {
                return _interactable;
            }
            set
            {
                _interactable = value;
            }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get
            {
                return _onClick;
            }
            set
            {
                _onClick = value;
            }
        }

        /// <summary>
        /// Host-facing: a click on the button. As Unity, only an active, interactable button
        /// invokes onClick; the result tells whether it did. An exception a listener throws is logged
        /// and kept (Simulation.Exceptions), as Unity logs it and goes on.
        /// </summary>
        public bool Press()
        {
            if (!IsActive() || !interactable)
            {
                return false;
            }
            try
            {
                _onClick.Invoke();
            }
            catch (System.Exception e)
            {
                Simulation.ReportException(e);
            }
            return true;
        }
    }
}
