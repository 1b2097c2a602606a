/*
 * Drives the start screen: on wake it keeps a single shared instance, restores the saved window
 * size and applies the stored language. Every frame it then saves any window resize to
 * PlayerPrefs, rebuilds the device status text, logos and buttons according to whether a device is
 * connected, and fills in the language on any model still holding a negative value. Language
 * choices go through UpdateSelectedLanguage, which stores the value, switches Loca, pushes it into
 * the Axon and Cortex models and redraws the language button borders. Button handlers open the
 * setup assistant or the expert panels, and Init can resume the setup assistant when
 * SetupAssiController.ResumeFromStep is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
using uGUIPanelManager;
using RenveTor;
using UnityEngine.SceneManagement;

namespace RenveTor
{
    /// <summary>
    /// The Controller for the Start Scene.
    /// </summary>
    public class StartController :  MonoBehaviour
    {	
		/// <summary>
		/// Set by the first instance to wake; any later instance destroys its own GameObject
		/// instead of replacing it, so Instance keeps returning the first one.
		/// </summary>
		private static StartController instance;

        #region memeber variables

        /// <summary>
        /// Read by ShowButtons to choose between hiding the scan button and resizing the button
        /// layout.
        /// </summary>
        protected bool isMobile = false;

        /// <summary>
        /// last width of window so we could save it 
        /// </summary>
        public float lastScreenWidth;

        /// <summary>
        /// last height of window so we could save it 
        /// </summary>
        public float lastScreenHeight;
        private Resolution currentScreenResolution;

        /// <summary>
        /// Used both as the scene name passed to SceneManager.LoadScene and as the panel name shown
        /// by uGUIManager and checked in ShowDeviceConnection.
        /// </summary>
        protected string startSceneName = "Start";

        #endregion //controller member variables

        #region properties

        /// <summary>
        /// The start controller instance.
        /// </summary>
        public static StartController Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion //properties

        #region unity specific

        /// <summary>
        /// This method is called by Unity during initialization phase.
        /// </summary>
        public void Awake()
        {
            isMobile = false;
            startSceneName = "Start";

            // Destroy takes effect later, so a duplicate still runs the rest of Awake and reads
            // and writes the screen and language prefs.
            if (instance != null && instance != this)
            {
                Destroy(base.gameObject);
            }
            else
            {
                instance = this;
            }

            // Must run before the first UpdateLastScreenSize, because that method only saves a
            // size once lastScreenWidth and lastScreenHeight are nonzero.
            InitScreenSize();

            // Logos start hidden; ShowDeviceConnection turns one on each frame once a device is
            // connected and the software is current.
            startBindings.CortexLogo.SetActive(false);
            startBindings.AxonLogo.SetActive(false);
            // GetSelectedLanguage seeds the preference from the system language on first run, and
            // UpdateSelectedLanguage then applies it to Loca, the models and the language buttons.
            this.UpdateSelectedLanguage(GetSelectedLanguage());
        }

       
        /// <summary>
        /// This method is called by Unity every frame.
        /// </summary>
        public void Update()
        {
            // Order within a frame: the window size is saved first, then the device status UI is
            // rebuilt, then any model with an unset (negative) language is filled from the
            // preference.
            UpdateLastScreenSize();

            ShowDeviceConnection();

            SetLanguage();
        }
        /// <summary>
        /// Repeats the logo reset and language step from Awake and, when the setup assistant left a
        /// resume step, reopens it through BackToSetupAssistent.
        /// </summary>
        public virtual void Init()
        {
            startBindings.CortexLogo.SetActive(false);
            startBindings.AxonLogo.SetActive(false);
            this.UpdateSelectedLanguage(GetSelectedLanguage());

            if (SetupAssiController.ResumeFromStep != 0)
            {
                StartCoroutine(BackToSetupAssistent());
            }
        }

        /// <summary>
        /// Removing both keys makes the next InitScreenSize fall back to the current resolution
        /// minus 100 pixels on each axis.
        /// </summary>
        private void ResetScreenSizePrefs()
        {
            PlayerPrefs.DeleteKey(PlayerPrefsConstants.SCREEN_WIDTH);
            PlayerPrefs.DeleteKey(PlayerPrefsConstants.SCREEN_HEIGHT);
        }

        private void InitScreenSize()
        {
            Resolution currentResolution = Screen.currentResolution;

            if (!PlayerPrefs.HasKey(PlayerPrefsConstants.SCREEN_WIDTH))
            {
                // First-run default is 100 pixels smaller than the current resolution, e.g.
                // 1920x1080 gives a 1820x980 window.
                PlayerPrefs.SetInt(PlayerPrefsConstants.SCREEN_WIDTH, currentResolution.width - 100);
            }

            if (!PlayerPrefs.HasKey(PlayerPrefsConstants.SCREEN_HEIGHT))
            {
                PlayerPrefs.SetInt(PlayerPrefsConstants.SCREEN_HEIGHT, currentResolution.height - 100);
            }

            // Always windowed (fullscreen false), using the saved or just-defaulted size.
            Screen.SetResolution(PlayerPrefs.GetInt(PlayerPrefsConstants.SCREEN_WIDTH),PlayerPrefs.GetInt(PlayerPrefsConstants.SCREEN_HEIGHT), false);

            // Seeding these from the prefs makes them nonzero for any positive saved size, which
            // turns on saving in UpdateLastScreenSize.
            lastScreenWidth = PlayerPrefs.GetInt(PlayerPrefsConstants.SCREEN_WIDTH);
            lastScreenHeight = PlayerPrefs.GetInt(PlayerPrefsConstants.SCREEN_HEIGHT);
        }

        private void UpdateLastScreenSize()
        {

            // A zero value turns off saving for that axis. When the window is resized to e.g. 1600
            // wide, the width is written once; later frames compare equal and skip the write.
            if (lastScreenWidth != 0)
            {
                // save screen width
                if (Screen.width != lastScreenWidth)
                {
                    lastScreenWidth = Screen.width;
                    PlayerPrefs.SetInt(PlayerPrefsConstants.SCREEN_WIDTH, Screen.width);
                }
            }

            if (lastScreenHeight != 0)
            {
                // save screen height
                if (Screen.height != lastScreenHeight)
                {
                    lastScreenHeight = Screen.height;
                    PlayerPrefs.SetInt(PlayerPrefsConstants.SCREEN_HEIGHT, Screen.height);

                }
            }
        }

        /// <summary>
        /// Rebuilt every frame from a cleared status text. Connected: clear the firmware flags,
        /// then show either the outdated-software notice or the matching logo and buttons.
        /// Disconnected: hide logos and buttons, pick one status message by priority (updating
        /// firmware, forced update, resetting, failsafe, connect prompt), and return to the start
        /// panel if it is not shown.
        /// </summary>
        protected virtual void ShowDeviceConnection()
        {
            startBindings.textDeviceName.text = string.Empty;

            if (RenveTorProcess.IsDeviceConnected)
            {
                
                // Reaching a connected device clears both firmware-update flags, so the update
                // messages below only appear while disconnected.
                AppController.UpdatingFirmware = false;
                AppController.ForcedUpdatingFirmware = false;
                
                if (AppController.instance.IsSoftwareVersionOutdated())
                {
                    ShowUpdateSoftware();
                }
                else
                {
                    startBindings.textDeviceName.text = string.Empty;

                    // Exactly one logo is shown, chosen by UseCortex.
                    startBindings.CortexLogo.SetActive(AppController.instance.UseCortex);
                    startBindings.AxonLogo.SetActive(!AppController.instance.UseCortex);
                    ShowButtons();
                }
            }
            else
            {
                startBindings.CortexLogo.SetActive(false);
                startBindings.AxonLogo.SetActive(false);
                // The checks are ordered, so only the first set flag picks the message; e.g. with
                // UpdatingFirmware and ResettingDevice both set, the firmware text shows and the
                // reset coroutine is not started.
                if (AppController.UpdatingFirmware)
                {
                    startBindings.textDeviceName.text = Loca.Translate("BD__start.updatingFirmware").ToUpper();
                }
                else if (AppController.ForcedUpdatingFirmware)
                {
                    startBindings.textDeviceName.text = Loca.Translate("BD__start.forcedUpdatingFirmware").ToUpper();
                }
                else if (AppController.ResettingDevice)
                {
                    startBindings.textDeviceName.text = Loca.Translate("BD__start.resettingDevice").ToUpper();
                    // IsDelayedMethodRunning stops this per-frame method from starting the
                    // coroutine again on each following frame while the flag stays set.
                    if (!AppController.IsDelayedMethodRunning)
                    {
                        AppController.instance.StartCoroutineResetModelDelayedAfterReset(2);
                        AppController.IsDelayedMethodRunning = true;
                    }
                }
                else if (AppController.ReceivingFailsafeValues)
                {
                    startBindings.textDeviceName.text = Loca.Translate("BD__start.receiveFailsafe").ToUpper();
                    if (!AppController.IsDelayedMethodRunning)
                    {
                        AppController.instance.StartCoroutineRestartDeviceConnectionCheckerThreadDelayed(false);
                        AppController.IsDelayedMethodRunning = true;
                    }
                }
                else
                {
                    startBindings.textDeviceName.text = Loca.Translate("BD__start.connectDevice").ToUpper();
                }

				// Appended below whichever status message was chosen above, separated by blank
				// lines.
				if (SingletonComponentSelf<Version>.instance.NewVersion)
				{
					startBindings.textDeviceName.text += "\n\n\n\n New Software Version Available!";
				}
				HideButtons();

                // Only when the start panel is not already shown is the start scene reloaded, so
                // losing the device elsewhere in the app returns to the start screen.
                if (!AppController.instance.IsPanelShown(startSceneName))
                {
                    ShowStart();
                }
            }
            
        }
        /// <summary>
        /// Loads the scene and shows the panel under the same name; SetupAssiController.OnClickDone
        /// also calls this to leave the wizard.
        /// </summary>
        public void ShowStart()
        {
            SceneManager.LoadScene(startSceneName);
            uGUIManager.ShowPanel(startSceneName);
        }

        /// <summary>
        /// A negative SelectedLanguage marks a model whose language is unset; it gets the stored
        /// preference, while models already holding a value are left alone.
        /// </summary>
        private void SetLanguage()
        {
            if (AppController.instance.AxonModel != null && AppController.instance.AxonModel.SelectedLanguage < 0)
            {
                AppController.instance.AxonModel.SelectedLanguage = this.GetSelectedLanguage();
            }
            if (AppController.instance.CortexModel != null && AppController.instance.CortexModel.SelectedLanguage < 0)
            {
                AppController.instance.CortexModel.SelectedLanguage = this.GetSelectedLanguage();
            }
        }

        /// <summary>
        /// Enable/Disable buttons depending on whether Cortex or Axon is used.
        /// </summary>
        protected void ShowButtons()
        {
            // Cortex shows only the expert button, relabelled as start, with a 175-wide layout;
            // Axon shows both setup and expert buttons with a 350-wide layout. On mobile the scan
            // button is hidden instead of resizing the layout.
            if (AppController.instance.UseCortex)
            {
                if (isMobile)
                {
                    startBindings.buttonScan.gameObject.SetActive(false);
                }
                else
                {
                    startBindings.buttonLayout.sizeDelta = new Vector2(175, 40);
                }
                startBindings.buttonExpert.GetComponentInChildren<Text>(true).text = Loca.Translate("Cortex__start.start").ToUpper();
                startBindings.buttonSetup.gameObject.SetActive(false);
                startBindings.buttonExpert.gameObject.SetActive(true);
            }
            else
            {
                if (isMobile)
                {
                    startBindings.buttonScan.gameObject.SetActive(false);
                }
                else
                {
                    startBindings.buttonLayout.sizeDelta = new Vector2(350, 40);
                }
                startBindings.buttonExpert.GetComponentInChildren<Text>(true).text = Loca.Translate("BD__start.expert").ToUpper();
                startBindings.buttonSetup.gameObject.SetActive(true);
                startBindings.buttonExpert.gameObject.SetActive(true);
            }
        }

      
        /// <summary>
        /// Leaves the scan button and logos as they are; ShowDeviceConnection hides the logos
        /// itself.
        /// </summary>
        public void HideButtons()
        {
            startBindings.buttonSetup.gameObject.SetActive(false);
            startBindings.buttonExpert.gameObject.SetActive(false);
        }


		/// <summary>
		/// Used instead of ShowButtons when AppController reports the software as outdated, hiding
		/// both logos and both action buttons.
		/// </summary>
		protected void ShowUpdateSoftware()
		{
			startBindings.textDeviceName.text = Loca.Translate("BD__start.newSoftwareVersionRequired").ToUpper();
            startBindings.CortexLogo.SetActive(false);
            startBindings.AxonLogo.SetActive(false);
            startBindings.buttonSetup.gameObject.SetActive(false);
			startBindings.buttonExpert.gameObject.SetActive(false);
		}
		#endregion //unity specific

		#region language

		/// <summary>
		/// Return current language selection from player preferences.
		/// </summary>
		/// <returns>0 for de-DE, 1 for en-US</returns>
		public int GetSelectedLanguage()
		{
            // Only the first call writes the preference; after that the stored value is returned
            // even if the system language changes. English and any unlisted system language map to
            // EN_US, German to DE_DE.
            if (!PlayerPrefs.HasKey(PlayerPrefsConstants.LANGUAGE))
            {
                // set language depending on system language
                SystemLanguage language = Application.systemLanguage;
                if (language == SystemLanguage.English)
                {
                    PlayerPrefs.SetInt(PlayerPrefsConstants.LANGUAGE, LOCA_LANG.EN_US);
                }
                else if (language == SystemLanguage.German)
                {
                    PlayerPrefs.SetInt(PlayerPrefsConstants.LANGUAGE, LOCA_LANG.DE_DE);
                }
                else
                {
                    // default language is english
                    PlayerPrefs.SetInt(PlayerPrefsConstants.LANGUAGE, LOCA_LANG.EN_US);
                }
            }

            return PlayerPrefs.GetInt(PlayerPrefsConstants.LANGUAGE);
        }

		/// <summary>
		/// Update selected language.
		/// 0 = de-DE, 1 = en-US
		/// </summary>
		/// <param name="selectedLanguageValue"></param>
		public void SetSelectedLanguage(int selectedLanguageValue)
		{
			// Any value other than DE_DE switches Loca to en-US, but the raw value is still stored
			// in the prefs and in the models.
			PlayerPrefs.SetInt(PlayerPrefsConstants.LANGUAGE, selectedLanguageValue);

			if (selectedLanguageValue == LOCA_LANG.DE_DE)
			{
				Loca.instance.SetLanguage("de-DE");
				if (AppController.instance.CortexModel != null)
				{
					AppController.instance.CortexModel.SelectedLanguage = selectedLanguageValue;
				}
				if (AppController.instance.AxonModel != null)
				{
					AppController.instance.AxonModel.SelectedLanguage = selectedLanguageValue;
				}
			}
			else
			{
				Loca.instance.SetLanguage("en-US");
				if (AppController.instance.CortexModel != null)
				{
					AppController.instance.CortexModel.SelectedLanguage = selectedLanguageValue;
				}
				if (AppController.instance.AxonModel != null)
				{
					AppController.instance.AxonModel.SelectedLanguage = selectedLanguageValue;
				}
			}
		}

        /// <summary>
        /// Shortcut to avoid singleton spam in this controller.
        /// </summary>
        protected StartBindings startBindings
        {
            get
            {
                // Looked up on each access rather than cached in a field.
                return SingletonComponent<StartBindings>.instance;
            }
        }


        private void HideLanguageButtonBorders()
        {
			// Both borders are cleared before one is turned back on, so exactly one language
			// button looks selected.
			startBindings.imageBorderDE.gameObject.SetActive(false);
			startBindings.imageBorderEN.gameObject.SetActive(false);
        }

		public void UpdateSelectedLanguage(int selectedLanguageValue)
		{
			// Storing the value and pushing it into the models comes first; retranslating every
			// label in the scene last makes existing text pick up the new language.
			this.SetSelectedLanguage(selectedLanguageValue);

			// update button area
			HideLanguageButtonBorders();
			if (selectedLanguageValue == LOCA_LANG.DE_DE)
			{
				startBindings.imageBorderDE.gameObject.SetActive(true);
			}
			else
			{
				startBindings.imageBorderEN.gameObject.SetActive(true);
			}

			Loca.instance.TranslateAllExistingLabelsInScene();
		}

		#endregion //DE EN specific

		#region buttonbar

		/// <summary>
		/// Opens SetupAssistent after a restart of the SetupAssistent procedure
		/// </summary>
		public System.Collections.IEnumerator BackToSetupAssistent()
        {
            // Waits one second, then each frame until a device is connected, shows the SetupAssi
            // panel, and waits until that panel instance reports SHOWN; SetupAssiController.Awake
            // then resumes from ResumeFromStep.
            Debug.Log("BackToSetupAssistent");
			// necessary to wait here at first start of this coroutine
			yield return new WaitForSeconds(1f);

			// re-confirm whether device is connected
			while (!RenveTorProcess.IsDeviceConnected)
			{
				yield return null;
			}

			// reopen setupassistent panel
			uGUIManager.ShowPanel("SetupAssi");

			// wait till setup assistent panel is open
			uGUIManagedPanel mp = uGUIManager.instance.FindPanelInst("SetupAssi");
			// FindPanelInst can return null before the panel exists, so both the null case and a
			// not-yet-shown state keep polling.
			while (mp == null || mp.panelState != uGUIPanel.UGUI_PANELSTATE.SHOWN)
			{
				yield return null;
				mp = uGUIManager.instance.FindPanelInst("SetupAssi");
			}
		}

		/// <summary>
		/// Click event handler for setup button on sidebar.
		/// </summary>
		public virtual void OnClickSetupWizard()
        {
			// necessary to tell setupcontroller that it has to start the wizard at the last step the user has been in
            if (AppController.instance.AxonModel.SetupWizardStep != 0)
		    {
			    // Stored one lower because SetupAssiController.Awake calls Next, which adds one;
			    // e.g. a saved step 5 becomes ResumeFromStep 4 and the wizard reopens at step 5. A
			    // saved 0 leaves ResumeFromStep as it is.
			    SetupAssiController.ResumeFromStep = AppController.instance.AxonModel.SetupWizardStep-1;
            }
            uGUIManager.ShowPanel("SetupAssi");
        }

		public virtual void OnClickExpert()
		{
            // Each mode opens its main panel first and then its dashboard; the extra true argument
            // is passed only for the dashboard.
            if (AppController.instance.UseCortex)
			{
                uGUIManager.ShowPanel("CortexMain");
                uGUIManager.ShowPanel("CortexDashboard",true);
            }
            else
			{
				
                uGUIManager.ShowPanel("Main");
                uGUIManager.ShowPanel("Dashboard", true);
            }
		}

		#endregion //buttonbar

        #region language

        /// <summary>
        /// Select DE as language when DE button is pressed.
        /// </summary>
        public void OnClickLanguageDE()
        {
			UpdateSelectedLanguage(LOCA_LANG.DE_DE);
        }


        /// <summary>
        /// Select EN as language when EN button is pressed.
        /// </summary>
        public void OnClickLanguageEN()
        {
			UpdateSelectedLanguage(LOCA_LANG.EN_US);
        }

        #endregion //language
    }
}
