/*
 * Shows the translated dashboard menu caption in the shared title, then runs the inherited
 * dashboard initialization.
 */
using UnityEngine;
using RenveTor;
using uGUIPanelManager;

public class CortexDashboardControllerM : CortexDashboardController
{

    public override void Init()
    {
        SingletonComponent<TitleBindings>.instance.title.text = SingletonComponentSelf<Loca>.instance.TranslateItem("BD__menu.dashboard", null);
        base.Init();
    }
        
}
