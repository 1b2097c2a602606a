/*
 * Puts the translated aileron/elevator/pitch channel caption into the shared title, then runs the
 * base initialization.
 */
using RenveTor;

public class CortexAileronElevatorPitchControllerM : CortexAileronElevatorPitchController
{
	public override void Init()
    {
        SingletonComponent<TitleBindings>.instance.title.text = SingletonComponentSelf<Loca>.instance.TranslateItem("BD__tx.channelAileronElevatorPitch", null);
        base.Init();
    }
}
