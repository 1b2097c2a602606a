// Stand-in for the uGUI panel manager asset: one panel the manager knows, its scene root and show/hide events.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace uGUIPanelManager
{
    public class uGUIManagedPanel
    {
        public string name;
        public string groupTag;
        public UnityEvent onBeforeShow = new UnityEvent();
        public UnityEvent onAfterShow = new UnityEvent();
        public UnityEvent onBeforeHide = new UnityEvent();
        public UnityEvent onAfterHide = new UnityEvent();

        GameObject _root;
        uGUIPanel.UGUI_PANELSTATE state = uGUIPanel.UGUI_PANELSTATE.HIDDEN;

        // The loaded scene root; null when not loaded or destroyed.
        public GameObject root
        {
            get { Refresh(); return _root; }
            set { _root = value; }
        }

        public uGUIPanel.UGUI_PANELSTATE panelState
        {
            get { Refresh(); return state; }
            set { state = value; }
        }

        // A destroyed root means hidden; an active scene root of this name, (re)built by a scene load,
        // is adopted as shown.
        void Refresh()
        {
            if (_root != null)
                return;
            _root = Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == name).Select(t => t.gameObject).FirstOrDefault();
            state = _root != null ? uGUIPanel.UGUI_PANELSTATE.SHOWN : uGUIPanel.UGUI_PANELSTATE.HIDDEN;
        }
    }
}
