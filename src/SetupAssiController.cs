/*
 * Runs a multi-scene setup wizard: ScenesAndText lists scenes, each holding an array of steps, and
 * CurrentStep is one global index across all of them. Next and Previous move that index, clamped
 * to 0..MaxSteps(), and SetStep maps it to a scene and a local step, writes it into the Axon
 * model, updates message, progress and header, runs the step's event and makes sure the scene
 * panel is shown. A coroutine then dims the scene's top-level children and replays each
 * show/disable entry from the scene's first step up to the current one. ResumeFromStep, set by
 * StartController, makes Awake open the wizard one step past it.
 */
using RenveTor;
using UnityEngine;
using UnityEngine.UI;
using uGUIPanelManager;
using System.Collections;
using System;
using UnityEngine.Events;

public class SetupAssiController : SingletonComponent<SetupAssiController>
{
    /// <summary>
    /// Nonzero makes Awake start at this value and call Next, so the wizard opens at ResumeFromStep
    /// + 1; OnClickDone sets it back to 0.
    /// </summary>
    public static int ResumeFromStep=0; // set from StartController

    [System.Serializable]
    public class SetupStep
    {
        public string TextLocaID = string.Empty;
        public UnityEvent CallEvent;
        public string ShowPanel = string.Empty;
        public string DisablePanel = string.Empty;
        [Tooltip("Only used for mobile version. Scroll to this verticalNormalizedPosition when the step is entered.")]
        public float scrollPosition;
    }

    [System.Serializable]
    public class SetupScene
    {
        public string HeaderText;
        public string Scene;
        public SetupStep[] Steps;
    }

    public SetupScene[] ScenesAndText;

    /// <summary>
    /// Global index across all scenes' steps, kept within 0..MaxSteps() by Next and Previous.
    /// </summary>
    public int CurrentStep;

    public Text HeaderText;
    public Text MessageText;
    public Text StepText;

    public Image ProgressBar;

    public ScrollRect TextScrollRect;

    /// <summary>
    /// Remembers the last direction so SkipIfPWM keeps moving the same way.
    /// </summary>
    private bool navigatingForwardInWizard = true;

    public void Awake()
    {
        if (ResumeFromStep != 0)
        {
            CurrentStep = ResumeFromStep;
            Next();
        }
        else
        {
            CurrentStep = 0;
            SetStep();
        }
    }

    public void Next()
    {
        navigatingForwardInWizard = true;
        CurrentStep++;
        // Clamped to 0..MaxSteps(); e.g. with 3 + 2 steps MaxSteps is 4, so Next at step 4 stays
        // at 4 but still reruns SetStep.
        CurrentStep = Mathf.Max(Mathf.Min(CurrentStep, MaxSteps()), 0);

        SetStep();
    }

    public void Previous()
    {
        navigatingForwardInWizard = false;
        CurrentStep--;
        CurrentStep = Mathf.Max(Mathf.Min(CurrentStep, MaxSteps()), 0);

        SetStep();
    }

    private void UpdateWizardStepInAxonModel(int step)
    {
        AppController.instance.AxonModel.SetupWizardStep = step;
    }

    private void SetStep()
    {
        // The message scroll goes back to the top (1 in ScrollRect's normalized range) on every
        // step.
        TextScrollRect.verticalNormalizedPosition = 1;
        // Local index inside the owning scene; e.g. scenes with 3 and 2 steps map global step 3 to
        // the second scene, local step 0.
        int step = GetStepOfCurrentSetupScene(CurrentStep);

        UpdateSlider();
        

        // Saved so StartController.OnClickSetupWizard can reopen the wizard here.
        UpdateWizardStepInAxonModel(CurrentStep);

        SetupScene ss = GetSetupSceneOfStep(CurrentStep);

        if (ss.Steps[step].TextLocaID == string.Empty)
        {
            MessageText.text = string.Empty;
        }
        else
        {
            MessageText.text = Loca.Translate("SetupAssistantText__" + ss.Steps[step].TextLocaID);
        }

        // The event runs after the message is set but before the header and panels; an event that
        // itself calls Next or Previous, as SkipIfPWM does, runs a nested SetStep first.
        if (ss.Steps[step].CallEvent != null)
        {
            ss.Steps[step].CallEvent.Invoke();
        }

        HeaderText.text = Loca.Translate(ss.HeaderText);

        uGUIManagedPanel panel = uGUIManager.FindPanel(ss.Scene);
        // The scene panel is shown only when missing or not fully shown, so moving within one
        // scene does not reopen it.
        if (panel == null || panel.panelState != uGUIPanel.UGUI_PANELSTATE.SHOWN)
        {
            uGUIManager.ShowPanel(ss.Scene, false, false, false);
        }
        
        StartCoroutine(ShowDisablePanelsInSetupScene(ss));
    }

    /// <summary>
    /// Polls each frame until a GameObject named like the scene exists, then sets alpha 0 on each
    /// direct child carrying a MonoBehaviour, adding a CanvasGroup where needed. Replaying the
    /// entries from step 0 to the current step in order rebuilds the running state, so a panel
    /// shown in step 1 and disabled in step 3 ends dimmed at step 3 and later.
    /// </summary>
    private IEnumerator ShowDisablePanelsInSetupScene(SetupScene ss)
    {
        //wait for scene creation
        GameObject go = GameObject.Find(ss.Scene); //the scene
        while (go == null)
        {
            yield return null;
            go = GameObject.Find(ss.Scene);
        }

        MonoBehaviour[] components = go.GetComponentsInChildren<MonoBehaviour>();

        //hide all panels
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].transform.parent == go.transform)
            {
                CanvasGroup component = components[i].GetComponent<CanvasGroup>();
                if (component == null)
                {
                    component = components[i].gameObject.AddComponent<CanvasGroup>();
                }
                component.alpha = 0;
            }
        }

        // Read again after the wait, so it reflects the step current when the scene appeared
        // rather than when the coroutine started.
        int step = GetStepOfCurrentSetupScene(CurrentStep);

        for (int i = 0; i <= step; i++)
        {
            if (ss.Steps[i].ShowPanel != string.Empty)
            {
                ShowPanel(ss.Steps[i].ShowPanel);
            }
            if (ss.Steps[i].DisablePanel != string.Empty)
            {
                HidePanel(ss.Steps[i].DisablePanel);
            }
        }
    }

    /// <summary>
    /// Unlike the desktop routine, it sets alpha 0 on every descendant except the scene root that
    /// already has a CanvasGroup, adds none, and at the end scrolls the scene's first ScrollRect to
    /// the current step's scrollPosition.
    /// </summary>
    private IEnumerator ShowDisablePanelsInSetupSceneMobile(SetupScene ss)
    {
        //wait for scene creation
        GameObject scene = GameObject.Find(ss.Scene); //the scene
        while (scene == null)
        {
            yield return null;
            scene = GameObject.Find(ss.Scene);
        }

        MonoBehaviour[] components = scene.GetComponentsInChildren<MonoBehaviour>();

        //hide all panels
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].transform == scene.transform)
            {
                continue;
            }
            CanvasGroup component = components[i].GetComponent<CanvasGroup>();
            if (component != null)
                component.alpha = 0;
        }

        int step = GetStepOfCurrentSetupScene(CurrentStep);

        for (int i = 0; i <= step; i++)
        {
            if (ss.Steps[i].ShowPanel != string.Empty)
            {
                ShowPanel(ss.Steps[i].ShowPanel);
            }
            if (ss.Steps[i].DisablePanel != string.Empty)
            {
                HidePanel(ss.Steps[i].DisablePanel);
            }
        }

        ScrollToVerticalNormalizedPosition(scene, ss.Steps[step].scrollPosition);
        
    }

    private void ScrollToVerticalNormalizedPosition(GameObject scene, float scrollPosition)
    {
        ScrollRect scroll = scene.GetComponentInChildren<ScrollRect>();
        if (scroll != null)
        {
            scroll.verticalNormalizedPosition = scrollPosition;
        }
    }

    /// <summary>
    /// Finds the first CanvasGroup below the scene with alpha exactly 1 and sets the scroll to 1 -
    /// |localY + height/2| / contentHeight; e.g. localY -200, height 100 and content 1000 give 1 -
    /// 150/1000 = 0.85.
    /// </summary>
    private void ScrollToFirstVisiblePanel(GameObject scene)
    {
        CanvasGroup[] components = scene.GetComponentsInChildren<CanvasGroup>();

        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].transform == scene.transform)
            {
                continue;
            }
            Debug.Log(components[i].name + " isVisible " + components[i].alpha);

            if (components[i].alpha == 1)
            {
                // The content rectangle is looked up by the global name "Content", not searched
                // for under the scene.
                RectTransform content = GameObject.Find("Content").GetComponent<RectTransform>();
                float contentheight = content.rect.height;

                Debug.Log("content height is " + content.rect.height + ", y position is " + content.transform.position.y + ", y localposition is " + content.transform.localPosition.y);

                ScrollRect scroll = scene.GetComponentInChildren<ScrollRect>();

                RectTransform targetTransform = components[i].GetComponentInParent<RectTransform>();

                Debug.Log("targetTransform " + targetTransform.name + " position y is " + targetTransform.transform.position.y + " localPosition y is " + targetTransform.transform.localPosition.y + " height " + targetTransform.rect.height);

                Debug.Log("(targetTransform.transform.localPosition.y + (targetTransform.rect.height / 2)) is " + (targetTransform.transform.localPosition.y + (targetTransform.rect.height / 2)));

                float newVerticalNormalizedPosition = 1 - Math.Abs(targetTransform.transform.localPosition.y + (targetTransform.rect.height / 2)) / contentheight;
                Debug.Log("newVerticalNormalizedPosition " + newVerticalNormalizedPosition);

                scroll.verticalNormalizedPosition = newVerticalNormalizedPosition;
                break;
            }
        }
    }

    private void ShowPanel(string panelName)
    {
        // Empty pieces from stray commas are dropped; names not found are logged and skipped.
        string[] panelnames = panelName.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < panelnames.Length; i++)
        {
            string panelname = panelnames[i];

            GameObject g = GameObject.Find(panelname); //the component
            if (g != null)
            {
                CanvasGroup cg = g.GetComponent<CanvasGroup>();
                if (cg == null)
                {
                    cg = g.AddComponent<CanvasGroup>();
                }
                // Shown means fully opaque and interactable; HidePanel sets alpha 0.25 and
                // non-interactable, while the scene reset only sets alpha.
                cg.alpha = 1;
                cg.interactable = true;
            }
            else
            {
                Debug.Log("Cant find panel wit name " + panelname);
            }
        }
    }

    private void HidePanel(string panelName)
    {
        string[] panelnames = panelName.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < panelnames.Length; i++)
        {
            string panelname = panelnames[i];

            GameObject g = GameObject.Find(panelname); //the component
            if (g != null)
            {
                CanvasGroup cg = g.GetComponent<CanvasGroup>();
                if (cg == null)
                {
                    cg = g.AddComponent<CanvasGroup>();
                }
                cg.alpha = 0.25f;
                cg.interactable = false;
            }
            else
            {
                Debug.Log("Cant find panel wit name " + panelname);
            }
        }
    }

    private void UpdateSlider()
    {
        StepText.text = (CurrentStep + 1).ToString();
        // A fraction of the last index, so the bar is full on the final step; e.g. step 2 of 0..4
        // gives 0.5.
        ProgressBar.fillAmount = (float)CurrentStep / (float)MaxSteps();
    }

    /// <summary>
    /// Highest valid global index: the total step count minus one.
    /// </summary>
    private int MaxSteps()
    {
        int i = 0;
        for (int x = 0; x < ScenesAndText.Length; x++)
        {
            i += ScenesAndText[x].Steps.Length;
        }
        return i - 1;
    }

    /// <summary>
    /// Returns the scene whose running step total first exceeds step, or null if step lies past the
    /// end.
    /// </summary>
    private SetupScene GetSetupSceneOfStep(int step)
    {
        int end = 0;
        for (int x = 0; x < ScenesAndText.Length; x++)
        {
            end += ScenesAndText[x].Steps.Length;

            if (end > step)
            {
                return ScenesAndText[x];
            }
        }
        return null;
    }

    /// <summary>
    /// Subtracts the start of the owning scene's range; returns 0 for an index past the end.
    /// </summary>
    private int GetStepOfCurrentSetupScene(int step)
    {
        int start = 0;
        int end = 0;

        for (int x = 0; x < ScenesAndText.Length; x++)
        {
            start = end;
            end = end + ScenesAndText[x].Steps.Length;
            if (end > step)
            {
                return step - start;
            }
        }
        return 0;
    }

    private void ResetWizardStep()
    {
        UpdateWizardStepInAxonModel(0);
        ResumeFromStep = 0;
    }

    /// <summary>
    /// Clears both the saved and the static resume step before going back to the start screen, so
    /// the next opening of the wizard starts at step 0.
    /// </summary>
    public void OnClickDone() 
    {
        ResetWizardStep();
        AppController.instance.SetSetupStateZero();
        StartController.Instance.ShowStart();
    }

    public void ResetDeviceConfirmationPopup()
    {
        uGUIManager.ShowPanel("ResetToDefaultConfirmation", true, false, false);
    }

    /// <summary>
    /// Suited to a step's CallEvent: when the Axon input signal is PPM it moves on in the last
    /// direction, so that step is passed over going either forward or back.
    /// </summary>
    public void SkipIfPWM()
    {
        if (AppController.instance.AxonModel.InputSignal == AxonModel.AxonInputSignal.PPM)
        {
            Debug.Log("Input sig:"+ AppController.instance.AxonModel.InputSignal +", currentStep is "+CurrentStep);
            if(navigatingForwardInWizard)
            {
                Next();
            }
            else
            {
                Previous();
            }
        }
    }

    public void OpenInputSignalDropdown()
    {
        StartCoroutine(OpenInputSignalDropdownDelayed());
    }

    private IEnumerator OpenInputSignalDropdownDelayed()
    {
        // Waits two seconds before looking up DropdownInputSignal by name and opening it; if it is
        // absent only a log line is written.
        yield return new WaitForSeconds(2);
        GameObject dropDownGo = GameObject.Find("DropdownInputSignal");
        if (dropDownGo != null)
        {
            Dropdown dropDown = dropDownGo.GetComponent<Dropdown>();
            if (dropDown != null)
            {
                dropDown.Show();
            }
        }
        else
        {
            Debug.Log("is null");
        }
    }

    public unsafe void SetSetupStateZero()
    {
        // Pins RenveTorProcess.BD32_ARRAY so its address stays fixed while
        // AxonAdapter.SetSetupStateZero receives a pointer to it.
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
	    {
            AppController.instance.AxonAdapter.SetSetupStateZero(bd32);
    }
}
}
