/*
 * Abstract base for scene controllers. It exposes shortcut properties to the AppController
 * singleton and its models and adapters, and it handles highlighting of the main menu buttons.
 * Subclasses must implement Init, and they can override Awake. SceneInitialized is a plain flag
 * that this class never sets itself.
 */
using UnityEngine;
using RenveTor;
using uGUIPanelManager;
using UnityEngine.UI;


public abstract class SceneController : MonoBehaviour
{
    private bool sceneInitialized = false;
    public bool SceneInitialized
    {
        get
        {
            return sceneInitialized;
        }
        set
        {
            sceneInitialized = value;
        }
    }

    /// <summary>
    /// Each access reads the singleton again, so these properties always reflect the current
    /// AppController state and are never cached.
    /// </summary>
    protected AppController appController
    {
        get { return SingletonComponent<AppController>.instance; }
    }

    protected AxonModel axonModel
    {
        get { return SingletonComponent<AppController>.instance.AxonModel; }
    }

    protected CortexModel cortexModel
    {
        get { return SingletonComponent<AppController>.instance.CortexModel; }
    }

    protected AxonAdapter axonAdapter
    {
        get { return SingletonComponent<AppController>.instance.AxonAdapter; }
    }

    protected CortexAdapter cortexAdapter
    {
        get { return SingletonComponent<AppController>.instance.CortexAdapter; }
    }
    public abstract void Init();

    public virtual void Awake() { }

    /// <summary>
    /// Resets the state of the main menu buttons.
    /// </summary>
    public void EnableAllMenuButtons()
    {
        Button[] allButtons;
        // UseCortex decides whether the Cortex or the Axon menu bindings provide the buttons.
        if (SingletonComponent<AppController>.instance.UseCortex)
        {
            allButtons = SingletonComponent<CortexMenuBindings>.instance.allNavButtons;
        }
        else
        {
            allButtons = SingletonComponent<MenuBindings>.instance.allNavButtons;
        }

        foreach (Button btn in allButtons)
        {
            btn.interactable = true;
            // The search includes the button's own GameObject, so index 1 skips the first Image
            // found, which is the button's own Image if it has one. A button with fewer than two
            // Images throws here.
            Image childImage = btn.GetComponentsInChildren<Image>()[1];
            // Inactive buttons get light grey (232, 232, 232) icons and labels.
            childImage.color = new Color32(232, 232, 232, 255);
            Text childTextfield = btn.GetComponentInChildren<Text>();
            childTextfield.color = new Color32(232, 232, 232, 255);
        }
    }

    public void OnScrollRectChanged(Vector2 value)
    {        
        Debug.Log("OnScrollRectChanged: x:" + value.x + ", y:" + value.y);
    }

    public void SetActiveMenuButton(Button activeMenuButton)
    {
        // All buttons are reset first, so the previously active button loses its white highlight
        // before this one is set to non-interactable and white.
        EnableAllMenuButtons();
        activeMenuButton.interactable = false;
        Image childImage = activeMenuButton.GetComponentsInChildren<Image>()[1];
        childImage.color = new Color32(0xff, 0xff, 0xff, 0xFF);
        Text childTextfield = activeMenuButton.GetComponentInChildren<Text>();
        childTextfield.color = new Color32(0xff, 0xff, 0xff, 0xFF);
    }
}
