// Stand-in for the uGUI panel manager asset: shows and hides panels, each the root of a scene of the same name.
using System.Collections.Generic;
using UnityEngine;

namespace uGUIPanelManager
{
    public class uGUIManager : MonoBehaviour
    {
        public static uGUIManager instance;

        public List<uGUIManagedPanel> managedPanels = new List<uGUIManagedPanel>();
        public List<uGUIMovingPanel> movingPanels = new List<uGUIMovingPanel>();

        // A shown panel whose scene a scene load takes away is hidden first, with its hide events.
        void Awake()
        {
            instance = this;
            Host.SceneUnloading = root => managedPanels.FindAll(p => p.root == root).ForEach(p => HidePanel(p.name));
        }

        public void AddPanel(string name, string groupTag)
        {
            managedPanels.Add(new uGUIManagedPanel { name = name, groupTag = groupTag });
        }

        public static uGUIManagedPanel FindPanel(string name)
        {
            return instance.FindPanelInst(name);
        }

        public uGUIManagedPanel FindPanelInst(string name)
        {
            return managedPanels.Find(p => p.name == name);
        }

        // The second and third flags (animation, instant) are accepted and ignored.
        public static void ShowPanel(string name, bool keepOthersShown = false, bool p2 = false, bool p3 = false)
        {
            uGUIManagedPanel panel = FindPanel(name);
            if (panel == null)
            {
                Debug.LogError("uGUIManager: unknown panel " + name);
                return;
            }
            if (!keepOthersShown)
                foreach (uGUIManagedPanel other in instance.managedPanels)
                    if (other != panel && other.groupTag == panel.groupTag)
                        HidePanel(other.name);
            if (panel.root == null)
                Host.LoadSceneNow(name, true);
            panel.onBeforeShow.Invoke();
            panel.root.SetActive(true);
            Fade(panel.root, true);
            panel.panelState = uGUIPanel.UGUI_PANELSTATE.SHOWN;
            panel.onAfterShow.Invoke();
        }

        public static void HidePanel(string name, bool p1 = false, bool p2 = false)
        {
            uGUIManagedPanel panel = FindPanel(name);
            if (panel == null || panel.panelState != uGUIPanel.UGUI_PANELSTATE.SHOWN)
                return;
            panel.onBeforeHide.Invoke();
            Fade(panel.root, false);
            panel.panelState = uGUIPanel.UGUI_PANELSTATE.HIDDEN;
            panel.onAfterHide.Invoke();
        }

        // A hidden panel stays loaded and active (its scripts keep running), faded out and not interactable.
        static void Fade(GameObject root, bool shown)
        {
            CanvasGroup group = root.GetComponent<CanvasGroup>() ?? root.AddComponent<CanvasGroup>();
            group.alpha = shown ? 1 : 0;
            group.interactable = shown;
            group.blocksRaycasts = shown;
        }

        public void HideAllPanels(string exceptPanelName, int p2 = -1, bool p3 = false)
        {
            foreach (uGUIManagedPanel panel in managedPanels)
                if (panel.name != exceptPanelName)
                    HidePanel(panel.name);
        }

        public void UnLoadPanelScenesWithGroupTag(string tag)
        {
            foreach (uGUIManagedPanel panel in managedPanels)
            {
                if (panel.groupTag != tag)
                    continue;
                HidePanel(panel.name);
                if (panel.root != null)
                    DestroyImmediate(panel.root);
                panel.root = null;
            }
        }
    }
}
