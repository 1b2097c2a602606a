/*
 * Writes the translated channel-assignment caption into the shared title before the inherited
 * initialization runs.
 */
using RenveTor;

public class CortexChannelAssignmentControllerM : CortexChannelAssignmentController
{
    public override void Init()
    {
        SingletonComponent<TitleBindings>.instance.title.text = SingletonComponentSelf<Loca>.instance.TranslateItem("BD__tx.channelAssignment", null);
        base.Init();
    }
}
