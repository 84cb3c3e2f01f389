// Stand-in for UnityEngine.UI and UnityEngine.Events: buttons with onClick and interactable,
// images, texts, raw images and the aspect ratio fitter hold what they show; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        protected enum SelectionState
        {
            Normal = 0,
            Highlighted = 1,
            Pressed = 2,
            Disabled = 3
        }

        public bool interactable { get; set; }

        /// <summary>
        /// The state last shown, for the host's view.
        /// </summary>
        public string state { get; private set; }

        public Selectable()
        {
            interactable = true;
            state = "Normal";
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            this.state = state.ToString();
        }
    }

    /// <summary>
    /// This stub has no pointer handling, so onClick runs only through Invoke and interactable
    /// blocks nothing, while Unity invokes it when an interactable button is clicked.
    /// </summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; }

        public Button()
        {
            onClick = new ButtonClickedEvent();
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio { get; set; }
    }
}
