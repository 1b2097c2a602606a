/*
 * Shows the horizon options dropdown and keeps the choice in axonModel. Every option except SCALE
 * also shows a rescue climb rate field tied to the model. Init loads the option while
 * SceneInitialized is false, so the climb rate handler does not write back while the panel is
 * being filled.
 */
using RenveTor;

public class HorizonController : SceneController
{
    HorizonBindings bindings;

    public override void Awake()
    {
        base.Awake();
        bindings = (HorizonBindings)FindObjectsOfType(typeof(HorizonBindings))[0];
        // The panel stays hidden until an option other than SCALE is loaded or picked.
        bindings.panelRescueClimbRate.gameObject.SetActive(false);
    }

    public override void Init()
    {
        SceneInitialized = false;
        if (SingletonComponent<MenuBindings>.instance != null)
        {
            this.SetActiveMenuButton(SingletonComponent<MenuBindings>.instance.buttonHorizon);
        }
        if (axonModel != null)
        {
            bindings.horizonOptions.value = (int)axonModel.HorizonOptions;
            this.OnHorizonOptionsChanged();
        }
        SceneInitialized = true;
    }

    public void OnHorizonOptionsChanged()
    {
         // The dropdown index is cast directly to AxonHorizonOptions, so the option order must
         // match the enum.
         int selectedOption = bindings.horizonOptions.value;
        AxonModel.AxonHorizonOptions options = (AxonModel.AxonHorizonOptions)selectedOption;
        axonModel.HorizonOptions = options;

        if (axonModel.HorizonOptions == AxonModel.AxonHorizonOptions.SCALE)
        {
            bindings.panelRescueClimbRate.gameObject.SetActive(false);
        }
        else
        {
            bindings.panelRescueClimbRate.gameObject.SetActive(true);
            bindings.rescueClimbRate.Value = axonModel.RescueClimbRate; 
        }
    }

    public void OnRescueClimbRateValueChanged()
    {
        if (this.SceneInitialized)
        {
            int rescueClimbRate = bindings.rescueClimbRate.Value;
            axonModel.RescueClimbRate = rescueClimbRate;
        }
    }
}
