/*
 * Handles the navigation bar: saving the shared AxonModel to an XML file, loading one and merging
 * it in, starting the setup assistant, and opening the start and reset screens. The dialog
 * components are fetched in Start, so the save and load buttons depend on Start having run.
 * Loading clears ApplyPresetsOnChangeActive, deserializes the file, and rejects it with an
 * information popup if its FlashVersion exceeds MAX_NUMBER_FLASHVERSION. Otherwise it merges the
 * file into the current model, rebuilds the visible panels around the dashboard, and stores the
 * flight style in PlayerPrefs.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using RenveTor;
using UnityEngine;
using uGUIPanelManager;

namespace RenveTor
{
    /// <summary>
    /// RequireComponent makes Unity add both dialog components to this GameObject, so the
    /// GetComponent calls in Start find them.
    /// </summary>
    [RequireComponent(typeof(SaveFileDialog))]
    [RequireComponent(typeof(OpenFileDialog))]
    public class NavController : MonoBehaviour
    {
        private OpenFileDialog fileDialog;
        private SaveFileDialog saveFileDialog;

        public void Start()
        {
            fileDialog = GetComponent<OpenFileDialog>();
            saveFileDialog = GetComponent<SaveFileDialog>();
        }

        public void OnSaveButtonClick()
        {
            String path = saveFileDialog.SaveDialog();
            // A null or empty path means the dialog returned no file, and nothing is written.
            if (!String.IsNullOrEmpty(path))
            {
                Save(path);
            }
        }

        public void OnLoadButtonClick()
        {
            String path = fileDialog.OpenDialog();
            if (!String.IsNullOrEmpty(path))
            {
                // The flag is cleared before the version check, so it stays false even when that
                // check returns early.
                SingletonComponent<AppController>.instance.ApplyPresetsOnChangeActive = false;
                AxonModel loadedModel =  Load(path);

                // For example, if the maximum were 3, a file with FlashVersion 4 is refused and
                // the current model stays unchanged; a file with 3 or lower is merged.
                if(loadedModel.FlashVersion > AppController.MAX_NUMBER_FLASHVERSION)
                {
                    SingletonComponent<AppController>.instance.InfoPopupTranslationId = "BD__infopopup.dataTooOld";
                    uGUIManager.ShowPanel("InformationPopup", true);
                    return;
                }
                       
                // The loaded data is merged into the existing model instance rather than replacing
                // it, so everything holding that instance sees the result.
                SingletonComponent<AppController>.instance.AxonModel.mergeModel(loadedModel);             
                // for some reason setting a Toggle does not update it instantly (or at all). 
                // So i hide all panels and reopen dashboard.

                uGUIManager uiManager = GameObject.Find("PanelManager").GetComponent<uGUIManager>();
                uiManager.HideAllPanels("Navi");            
                // load panel dashboard but only set visibility true
                uGUIManager.ShowPanel("Dashboard", true);            
                // The flight style is stored as its integer enum value, read from the model after
                // the merge.
                PlayerPrefs.SetInt(PlayerPrefsConstants.FLIGHTSTYLE, (int)SingletonComponent<AppController>.instance.AxonModel.FlightStyle);
            }
        }

        public void OnSetupAssiButtonClick()
        {
            // The setup state on the device is cleared before the Expert panels are unloaded and
            // the assistant is shown.
            SetSetupStateZero();
            uGUIManager.instance.UnLoadPanelScenesWithGroupTag("Expert");
            // A stored step N above zero resumes the assistant at N - 1; for example, step 3
            // resumes at 2. Step 0 leaves ResumeFromStep as it was.
            if(SingletonComponent<AppController>.instance.AxonModel.SetupWizardStep != 0)
            {
                SetupAssiController.ResumeFromStep = SingletonComponent<AppController>.instance.AxonModel.SetupWizardStep - 1;
            }
            uGUIManager.ShowPanel("SetupAssi", false);        
        }

        public void OnStartButtonClick()
        {
            StartController.Instance.ShowStart();        
        }

        private unsafe void SetSetupStateZero()
        {
            fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
            {
                SingletonComponent<AppController>.instance.AxonAdapter.SetSetupStateZero(bd32);
            }
        }

        public AxonModel Load(String path)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(AxonModel));
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are prohibited and no resolver is set, so the file cannot pull in external
            // entities or resources. A file containing a DTD makes reading throw an XmlException.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            // Failures to open or parse the file are not caught here; they propagate to the
            // caller.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (XmlReader reader = XmlReader.Create(fs, settings))
            {
                return xmlSerializer.Deserialize(reader) as AxonModel;
            }
        }

        public void Save(String path)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // The namespace prefix mapping only affects how the root element is written.
            ns.Add("RenveTor", "http://www.flightsetup.example/");
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(AxonModel));
            try
            {
                // FileMode.Create overwrites an existing file. Any exception while opening or
                // serializing is reported with the no-permission popup.
                using (FileStream fs = new FileStream(path, FileMode.Create))
                {
                    xmlSerializer.Serialize(fs, SingletonComponent<AppController>.instance.AxonModel, ns);
                }
            }
            catch (Exception)
            {
                SingletonComponent<AppController>.instance.InfoPopupTranslationId = "BD__infopopup.noPermission";
                uGUIManager.ShowPanel("InformationPopup", true);
            }
        }

        public void OnResetClick()
        {
            // Only the confirmation is shown; the reset itself runs from
            // ResetConfirmationController.OnYesClick.
            uGUIManager.ShowPanel("ResetConfirmation", true);
        }
    }
}
