// Stand-in for the Unity engine's UI: a button's click event and the event system that keeps
// the selected object and clicks it when Submit is pressed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> m_listeners = new List<Action>();

        public void AddListener(Action call) => m_listeners.Add(call);

        public void Invoke()
        {
            foreach (Action call in m_listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        bool m_submitHeld;

        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public EventSystem()
        {
            // The most recently constructed system becomes current here; Unity sets current when
            // an event system is enabled.
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        void Update()
        {
            bool submit = Input.GetButton("Submit");
            if (submit && !m_submitHeld && currentSelectedGameObject != null)
                currentSelectedGameObject.GetComponent<UI.Button>().onClick.Invoke();
            m_submitHeld = submit;
        }
    }
}
