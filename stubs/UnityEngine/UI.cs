// Stand-in for the Unity engine: the UI components (UnityEngine.UI) and their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class InputField : MonoBehaviour
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        /// <summary>The field that typed characters go to.</summary>
        public static InputField focused;
        [SerializeField] string m_Text = "";
        public bool interactable = true;
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        /// <summary>Setting a new value raises onValueChanged.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        [NonSerialized] bool selectAll;

        /// <summary>A field that gains focus selects all of its text, so the next character replaces it.</summary>
        public void ActivateInputField()
        {
            if (focused != this) selectAll = true;
            focused = this;
        }

        /// <summary>A hidden field gives its focus up.</summary>
        internal override void OnDisableInternal()
        {
            if (focused == this) focused = null;
            base.OnDisableInternal();
        }

        /// <summary>A typed character, taken while the field is focused, shown and interactable.</summary>
        public static void Type(char c)
        {
            var f = focused;
            if (f != null && f.interactable && f.gameObject.activeInHierarchy)
                Engine.Try(() => { f.text = (f.selectAll ? "" : f.text) + c; f.selectAll = false; });
        }
    }
}
