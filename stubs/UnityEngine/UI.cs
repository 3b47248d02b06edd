// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the widgets keep their
// values and fire their events as Unity's do; nothing is drawn. Persistent listeners are the ones a
// scene wires: the host adds them with AddPersistentListener.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    public abstract class UnityEventBase
    {
        internal List<Delegate> persistent = new List<Delegate>();
        internal List<UnityEventCallState> states = new List<UnityEventCallState>();
        internal List<Delegate> runtime = new List<Delegate>();
        /// <summary>A persistent call's fixed argument (an object, int, string...), as the scene sets it; null: the event's own.</summary>
        internal List<object[]> fixedArgs = new List<object[]>();

        public int GetPersistentEventCount() { return persistent.Count; }
        public void SetPersistentListenerState(int index, UnityEventCallState state) { states[index] = state; }
        internal void AddPersistent(Delegate call, object[] fixedArg = null) { persistent.Add(call); fixedArgs.Add(fixedArg); states.Add(UnityEventCallState.RuntimeOnly); }
        public void AddPersistentListener<A>(UnityAction<A> call, A argument) { AddPersistent(call, new object[] { argument }); }

        protected void InvokeAll(params object[] args)
        {
            for (int i = 0; i < persistent.Count; i++)
                if (states[i] != UnityEventCallState.Off) persistent[i].DynamicInvoke(fixedArgs[i] ?? args);
            foreach (Delegate d in runtime.ToArray()) d.DynamicInvoke(args);
        }

        /// <summary>For Instantiate: listeners on objects inside the cloned hierarchy move to their clones.</summary>
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.persistent = persistent.Select(d => Rebind(d, map)).ToList();
            copy.states = new List<UnityEventCallState>(states);
            copy.fixedArgs = fixedArgs.Select(a => a == null ? null : a.Select(x => Cloner.Remap(x, map)).ToArray()).ToList();
            copy.runtime = new List<Delegate>();
            return copy;
        }
        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            object target;
            return d.Target != null && map.TryGetValue(d.Target, out target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void AddPersistentListener(UnityAction call) { AddPersistent(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void AddPersistentListener(UnityAction<T0> call) { AddPersistent(call); }
        public void AddPersistentListener(UnityAction call) { AddPersistent(call, new object[0]); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class UIBehaviour : MonoBehaviour { }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// A plain field, so values outside 0 to 1 are kept; Unity's Image.fillAmount clamps what
        /// it is given to that range.
        /// </summary>
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a click does: the listeners run when the button is interactable and active.</summary>
        public void Click() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        /// <summary>Setting a new value fires onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        float current;
        /// <summary>Setting a new value, clamped to the range, fires onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v; onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// Setting text here fires no event; Unity's InputField raises onValueChanged when its text
        /// changes.
        /// </summary>
        public string text = "";
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
