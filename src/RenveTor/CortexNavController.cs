using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using uGUIPanelManager;


namespace RenveTor
{
    /// <summary>
    /// Handles everything concerning the save/load/home menu on the left side on the renveTor app
    /// </summary>
    public class CortexNavController : MonoBehaviour
    {

        // for save/load dialog
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;        


        public void Start()
        {
            openFileDialog = gameObject.GetComponent<OpenFileDialog>();
            saveFileDialog = gameObject.GetComponent<SaveFileDialog>();
        }

        private void OnDestroy()
        {

        }

        /// <summary>
        /// handle click on save button
        /// </summary>
        public void OnSaveButtonClick()
        {

            string path = saveFileDialog.SaveDialog();
            
            if (!string.IsNullOrEmpty(path))
            {
                Save(path);
            }

        }

        /// <summary>
        /// handle click on load button, opens native file open dialog and loads new settings
        /// to cortex instance in app controller
        /// /// </summary>
        public void OnLoadButtonClick()
        {
            string path = openFileDialog.OpenDialog();
            if(!string.IsNullOrEmpty(path))
            {
                SingletonComponent<AppController>.instance.ApplyPresetsOnChangeActive = false;
                CortexModel loadedModel =  Load(path);
                if (loadedModel.FlashVersion > AppController.MAX_NUMBER_FLASHVERSION)
                {
                    SingletonComponent<AppController>.instance.InfoPopupTranslationId = "BD__infopopup.dataTooOld";
                    uGUIManager.ShowPanel("InformationPopup", true);                    
                    return;
                }
                SingletonComponent<AppController>.instance.CortexModel.mergeModel(this.Load(path));
                uGUIManager manager = GameObject.Find("PanelManager").GetComponent<uGUIManager>();
                manager.HideAllPanels("CortexNavi", -1, false);
                uGUIManager.ShowPanel("CortexDashboard", true);
            }

        }
        /// <summary>
        /// loads an xml file and returns it as cortexmodel
        /// </summary>
        /// <param name="path">file path for xml file</param>
        /// <returns>cortexModel</returns>
        public CortexModel Load(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CortexModel));
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (XmlReader reader = XmlReader.Create(f, settings))
            {
                return serializer.Deserialize(reader) as CortexModel;
            }
        }

        /// <summary>
        /// saves current settings in cortex model to an xml file with given path
        /// </summary>
        /// <param name="path">file path for the saved xml file</param>
        public void Save(string path)
        {

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("RenveTor", "http://www.heliconfig.example/");

            XmlSerializer serializer = new XmlSerializer(typeof(CortexModel));

            try
            {
                using (FileStream f = new FileStream(path, FileMode.Create))
                {
                    serializer.Serialize(f, SingletonComponent<AppController>.instance.CortexModel, ns);
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
                SingletonComponent<AppController>.instance.InfoPopupTranslationId = "BD__infopopup.noPermission";
                uGUIManager.ShowPanel("InformationPopup", true);
            }

        }

        /// <summary>
        /// shows panel for reset confirmation if a reset button is clicked
        /// </summary>
        public void OnResetClick()
        {
            uGUIManager.ShowPanel("ResetConfirmation", true);
        }


        /// <summary>
        /// handle click on home button - shows home screen
        /// </summary>
        public void OnHomeButtonClick()
        {
            StartController.Instance.ShowStart();
        }    

    }
}
