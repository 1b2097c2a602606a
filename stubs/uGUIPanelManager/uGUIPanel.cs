// Stand-in for the uGUI panel manager asset: the panel states and the (here always empty) moving-panel entry.
namespace uGUIPanelManager
{
    public static class uGUIPanel
    {
        public enum UGUI_PANELSTATE { HIDDEN, SHOWN }
    }

    // A panel on its way to a state; no animation here, so the manager never holds one.
    public class uGUIMovingPanel
    {
        public uGUIManagedPanel panel;
        public uGUIPanel.UGUI_PANELSTATE targetState;
    }
}
