/*
 * Sets the shared title to the translated elevator channel caption, then continues with the
 * inherited channel-selection initialization.
 */
using System.Net.NetworkInformation;
using RenveTor;

public class CortexChannelSelectionControllerM : CortexChannelSelectionController
{

    public override void Init()
    {
        SingletonComponent<TitleBindings>.instance.title.text = SingletonComponentSelf<Loca>.instance.TranslateItem("BD__tx.channelElevator", null);
        base.Init();
    }

}
