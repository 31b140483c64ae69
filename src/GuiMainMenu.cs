/*
 * Runs the front-end menu as a state machine over named GUI pivots. ChangeState hides the pivot of
 * the current E_MenuState, and once LateUpdate sees that pivot report itself hidden,
 * ImmediateChangeState shows the pivot of the new state. Setup waits for the first LateUpdate,
 * which looks up pivots, layouts and buttons by name, wires their delegates, builds the per-state
 * MenuItems lists used for gamepad focus, and applies level and extras unlocks before entering the
 * main state. Choices made on the game, level and play screens collect in m_Dlc and m_LevelIdx,
 * which the StartGame and ResumePlay coroutines read once the loading pivot is up and the music is
 * fading. Gamepad input is polled each LateUpdate and imitates hover and tap callbacks on the
 * button at the selected index.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("GUI/Menu/GuiMainMenu")]
public class GuiMainMenu : MonoBehaviour
{
    
    /// <summary>
    /// Size of every per-content-set array below (level pivot names, level pivots, level layouts,
    /// level button rows); index 0 is the base game and index 1 the second set, matching the values
    /// m_Dlc takes.
    /// </summary>
    private const int dlcCnt = 2;
    
    #region Singleton
    /// <summary>
    /// Set in Awake; the static TouchExtra and ExtrasBack handlers reach the live menu through it,
    /// so they only work after Awake has run.
    /// </summary>
    public static GuiMainMenu Instance;
    #endregion Singleton

    /// <summary>
    /// False until the first LateUpdate has finished all lookups and registrations; input handling
    /// and the ad-ready callback both wait on it.
    /// </summary>
    bool m_IsInitialized;

    private float m_MusicVolume = 1.0f;
    /// <summary>
    /// Setting the volume also pushes it to m_MenuMusic when one is assigned; the fade coroutine
    /// scales this value rather than overwriting it, so the user's setting is kept.
    /// </summary>
    public float MusicVolume
    {
        get { return m_MusicVolume;  }
        set { m_MusicVolume = value; if (m_MenuMusic) m_MenuMusic.volume = m_MusicVolume; }
    }

    /// <summary>
    /// True only when a Game instance exists and reports a gamepad, which is what makes
    /// ControlsUpdate put a default highlight on the menu.
    /// </summary>
    public static bool HighlightButton {
        get {
            return Game.Instance != null && Game.Instance.GamepadConnected;
        }
    }

    // Menu States
    private enum E_MenuState
    {
        /// <summary>
        /// The integer value of each state is used as the index into MenuItems, so reordering or
        /// inserting values changes which focus list each screen uses.
        /// </summary>
        E_MS_NONE,
        E_MS_MAIN,
        E_MS_ABOUT,
        E_MS_MORE,      
        E_MS_OPT,
        E_MS_HELP,
        E_MS_HELP_MOGA,         
        E_MS_PLAY,        
        E_MS_GAME,
        E_MS_PLAY_DIF,        
        E_MS_PLAY_LEV,        
        E_MS_PLAY_LEV_DLC,
        E_MS_LOADING,        
        E_MS_BUY
    };

    /// <summary>
    /// Starts at E_MS_NONE, the enum default, so the first ChangeState finds no previous pivot and
    /// shows the main menu at once.
    /// </summary>
    E_MenuState                 m_CurrentState;    

    // MF_GuiManager pivots
    private static string s_PivotMainName           = "Main";
    /// <summary>
    /// Pivot names are looked up once in PrecacheObjects; s_PivotHelpName is static and Start may
    /// overwrite it before that lookup, and the new value stays for later loads of this class in
    /// the same run.
    /// </summary>
    private static string s_PivotAboutName          = "MainAbout";       
    private static string s_PivotMoreName           = "MainMore";
    private static string s_PivotExtrasName         = "MainMoreButtons";         
    private static string s_PivotPlayName           = "MainPlay";
    private static string s_PivotPlayDifName        = "MainPlayDif";       
    /// <summary>
    /// One level-select pivot per content set; its entry count must equal dlcCnt because
    /// PrecacheObjects loops over both arrays together.
    /// </summary>
    private static string[] s_PivotPlayLevName      = new string[dlcCnt]
    {
            "MainPlayLev",
            "MainPlayLevGame02"
    };
    private static string s_PivotLoadingName        = "Loading";
    private static string s_PivotAlwaysName         = "AlwaysVisible";
    private static string s_PivotGameName           = "MainGame";
    private static string s_PivotMainButtons        = "MainButtons_Pivot";
    private static string s_PivotHelpName           = "MainHelp";
           

    // Keymap references
    private GUIBase_Pivot       m_PivotMain;
    private GUIBase_Pivot       m_PivotAbout;
    private GUIBase_Pivot       m_PivotMore;
    private GUIBase_Pivot       m_PivotExtrasLayouts;
    private GUIBase_Pivot       m_PivotHelp;
    private GUIBase_Pivot       m_PivotPlay;
    private GUIBase_Pivot       m_PivotGame;
    private GUIBase_Pivot       m_PivotPlayDif;
    /// <summary>
    /// Filled per content set in PrecacheObjects; ChangeState and ImmediateChangeState address
    /// entries 0 and 1 directly for the two level-select states.
    /// </summary>
    private GUIBase_Pivot[]     m_PivotPlayLev = new GUIBase_Pivot[dlcCnt];
    private GUIBase_Pivot       m_PivotLoading;
    private GUIBase_Pivot       m_PivotAlwaysVisible;
    private GUIBase_Pivot       m_PivotMoreGames;


    /// <summary>
    /// Many layouts share the same name because GuiBaseUtils.GetLayout is always asked for it under
    /// a different pivot; only the help layout name is changed at runtime, in Start.
    /// </summary>
    private static string s_LayoutHelpButtonsName   = "01Buttons_Layout";
    private static string s_LayoutMainButtonsName   = "01Buttons_Layout";
    private static string s_LayoutAboutButtonsName  = "01Buttons_Layout";
    private static string s_LayoutMoreButtonsName   = "01Buttons_Layout";
    private static string s_LayoutPlayButtonsName   = "01Buttons_Layout";
    private static string s_LayoutGameButtonsName   = "01Buttons_Layout";
    private static string s_LayoutPlayDifButtonsName = "01Buttons_Layout";
    private static string s_LayoutPlayLevButtonsName = "01Buttons_Layout";
    /// <summary>
    /// Yes/No confirmation overlay that sits inside the play pivot and is shown over it when
    /// starting a new game would replace a resumable one.
    /// </summary>
    private static string s_LayoutPlayConfirmName   = "00Confirm_Layout";

    private GUIBase_Layout      m_LayoutMainButtons;
    private GUIBase_Layout      m_LayoutAboutButtons;
    private GUIBase_Layout      m_LayoutMoreButtons;
    private GUIBase_Layout      m_LayoutHelpButtons;
    private GUIBase_Layout      m_LayoutPlayButtons;
    private GUIBase_Layout      m_LayoutGameButtons;
    private GUIBase_Layout      m_LayoutPlayDifButtons;
    private GUIBase_Layout[]    m_LayoutPlayLevButtons = new GUIBase_Layout[dlcCnt];
    private GUIBase_Layout      m_LayoutPlayConfirm;
    private GUIBase_Layout      m_LayoutMoreGamesBtn;
    private GUIBase_Layout      m_LayoutSocial;


    private static string s_ButtonPlayName          = "Play_Button";
    private static string s_ButtonPlayDemoName      = "PlayDemo_Button";
    private static string s_ButtonShowcaseName      = "Showcase_Button";
    private static string s_ButtonAboutName         = "About_Button";
    private static string s_ButtonMoreName          = "More_Button";
    private static string s_ButtonOptName           = "Opt_Button";
    private static string s_ButtonHelpName          = "Help_Button";  
    private static string s_ButtonBackName          = "Back_Button";
    private static string s_ButtonResumeName        = "Res_Button";
    private static string s_ButtonNewGameName       = "New_Button";
    private static string s_ButtonPlayLevelName     = "Lev_Button";
    private static string s_ButtonPlayConfirmYesName = "Yes_Button";
    private static string s_ButtonPlayConfirmNoName = "No_Button";
    private static string s_ButtonPlayDif1ButtonName = "Easy_Button";
    private static string s_ButtonPlayDif2ButtonName = "Norm_Button";
    private static string s_ButtonPlayDif3ButtonName = "Hard_Button";

    private static string s_LayoutMoreGamesBtnName   = "02MoreGames_Layout";
    private static string s_ButtonMoreGames          = "MoreGames_Button";
    private static string s_LayoutSocialName         = "03Social_Layout";
    private static string s_ButtonSocialAchiev       = "SocialAchiev_Button";
    private static string s_ButtonSocialLoginGoogle  = "GoogleLogin_Button";

    // Pro detekci
    private static string s_ButtonExitName          = "Exit_Button";
    private static string s_ButtonBuyFullName       = "BuyFull_Button";

    private static string s_PivotHelpMogaName       = "MogaHelp_Pivot";
    private static string s_LayoutHelpMogaName      = "MogaHelp_Layout";
    private static string s_MogaProName             = "MogaPro";
    private static string s_MogaPocketName          = "MogaPocket";
    
    // Buttons references
    private static GUIBase_Button[][] m_LevelsButtons = new GUIBase_Button[dlcCnt][]; 
    /// <summary>
    /// These button references are static, so they outlive a scene reload, but RegisterDelegates
    /// and RegisterLevelDelegates assign them again during every initialization.
    /// </summary>
    private static GUIBase_Button m_ResumePlayButton = null;
    private static GUIBase_Button m_PlayNewButton = null;
    private static GUIBase_Button m_PlayLevelButton = null;
    private static GUIBase_Button m_BackButtonPlay = null;
    private static GUIBase_Button m_GameOrig = null;
    private static GUIBase_Button m_GameDlc = null;
    private static GUIBase_Button m_BuyFullButton = null;
    private static GUIBase_Button m_ExitButton = null;
    private static GUIBase_Button m_SocialLoginButton = null;
    private static GUIBase_Button m_SocialAchievButton = null;
    private static GUIBase_Button m_MoreGamesButton = null;    
    private GUIBase_Pivot m_PivotHelpMoga;
    private GUIBase_Layout m_LayoutHelpMogaButtons;
    private GUIBase_Widget m_MogaPocket_Widget;
    private GUIBase_Widget m_MogaPro_Widget;
    private static GUIBase_Switch m_UnlockAllLevels;
    private static GUIBase_Switch m_UnlockAllExtras;

    // Extras
    private const int		numExtras = 20;               
    /// <summary>
    /// Parallel arrays of length numExtras: the grid button that opens each extra, the layout it
    /// shows, and that layout's own Back button.
    /// </summary>
    private GUIBase_Button[]	m_ExtrasButtons;
    private GUIBase_Layout[]	m_ExtrasLayouts;
    private GUIBase_Button[]	m_ExtrasBackButton;
    /// <summary>
    /// Index of the extra whose layout is open, or -1 when the grid is shown; gamepad focus and
    /// back handling switch on it.
    /// </summary>
    private int                 m_ShowingExtras = -1;
    /// <summary>
    /// Entry i opens extra i through TouchExtra(i+1); the array length must equal numExtras because
    /// RegisterExtras indexes it with the same loop counter.
    /// </summary>
    private static GUIBase_Button.TouchDelegate[] s_ExtrasDelg = {
        new GUIBase_Button.TouchDelegate(TouchExtra01), new GUIBase_Button.TouchDelegate(TouchExtra02), new GUIBase_Button.TouchDelegate(TouchExtra03),new GUIBase_Button.TouchDelegate(TouchExtra04),
        new GUIBase_Button.TouchDelegate(TouchExtra05), new GUIBase_Button.TouchDelegate(TouchExtra06), new GUIBase_Button.TouchDelegate(TouchExtra07),new GUIBase_Button.TouchDelegate(TouchExtra08),
        new GUIBase_Button.TouchDelegate(TouchExtra09), new GUIBase_Button.TouchDelegate(TouchExtra10), new GUIBase_Button.TouchDelegate(TouchExtra11),new GUIBase_Button.TouchDelegate(TouchExtra12),
        new GUIBase_Button.TouchDelegate(TouchExtra13), new GUIBase_Button.TouchDelegate(TouchExtra14), new GUIBase_Button.TouchDelegate(TouchExtra15),new GUIBase_Button.TouchDelegate(TouchExtra16),
        new GUIBase_Button.TouchDelegate(TouchExtra17), new GUIBase_Button.TouchDelegate(TouchExtra18), new GUIBase_Button.TouchDelegate(TouchExtra19),new GUIBase_Button.TouchDelegate(TouchExtra20)
    };

    // Menu music
    public AudioSource m_MenuMusic;

    // Remember previous pivot to swap between them
    private GUIBase_Pivot       m_PrevPivot;

    // Other    
    private int                 m_LevelIdx;
    /// <summary>
    /// 0 for the base game, 1 for the second content set; set by the game-choice buttons and read
    /// by resume checks, level-list selection and StartGame.
    /// </summary>
    private int                 m_Dlc;

    // Gamepad menu support
    private int                 MenuSelection;
    /// <summary>
    /// Count of LateUpdates in which gamepad input is ignored; ResetSelectionButton sets it to 1,
    /// so one update is skipped after each screen change.
    /// </summary>
    private int                 m_SkipInputFrames;
    /// <summary>
    /// One focus list per E_MenuState value, indexed by the enum's integer; the order within a list
    /// is what the arrow handlers and hard-coded indices below depend on.
    /// </summary>
    private System.Collections.ArrayList[] MenuItems = new System.Collections.ArrayList[15];
    private MenuController      MenuCtrl = new MenuController();

    public GuiMainMenu()
    {                                 
    }
    
    /// <summary>
    /// Only sets up state that must exist before any other script runs; all lookups of GUI objects
    /// wait until the first LateUpdate.
    /// </summary>
    void Awake()
    {
        Instance = this;
        m_IsInitialized = false;

        m_LevelIdx = -1;

        // Reset to normal speed because the coroutines below wait with WaitForSeconds and the
        // showcase load uses Invoke, both of which run on scaled time.
        Time.timeScale = 1;

        // When the ad service later reports its more-games content as ready, the current screen is
        // rebuilt so that the main menu can re-check ShowMoreGames; before initialization the
        // event is ignored.
        CBWrapper.MoreAppsReadyEvent += () => {
            if (m_IsInitialized) {
                ImmediateChangeState();
            }
        };

        CBWrapper.Init();
    }
      
    /// <summary>
    /// Runs before the first LateUpdate, which is why the help pivot and layout names can still be
    /// changed here and be picked up by PrecacheObjects.
    /// </summary>
    private void Start()
    {
        // Screens narrower than 1.4:1 move the main button column; for example 1024x768 gives 1.33
        // and places the pivot at x = 1100, while 1280x720 gives 1.78 and keeps the authored
        // position.
        if ((float)Screen.width / (float)Screen.height < 1.4F) {
            GUIBase_Pivot pvt = MFGuiManager.Instance.GetPivot(s_PivotMainButtons);
            if(pvt != null) {
                Vector3 tmp = pvt.transform.localPosition;
                tmp.x = 1100;
                pvt.transform.localPosition = tmp;
            }
        }

        // Forcing the fade fully out first makes the half-second fade-in start from black, however
        // the previous scene left the fade.
        MFGuiManager.Instance.SetFadeOut(1.0f);
        MFGuiManager.Instance.FadeIn( 0.5f );
        // The options screen is shown by another component, and this delegate is how control comes
        // back to the main state when it closes.
        GuiOptionsMenu.Instance.m_OnHideDelegate = new GuiOptionsMenu.OptionsHideDelegate(OnOptionsHide);

        AudioListener.pause = false;
        // Going through the property applies the saved volume to m_MenuMusic as well as storing
        // it.
        MusicVolume = GuiOptions.musicVolume;

        // Helps
        if(custom_inputs.IsNVidiaShield()) {
            // On the two special platforms the help screen uses its own pivot and layout; these
            // must be replaced before PrecacheObjects looks them up.
            s_PivotHelpName = "ShieldHelp_Pivot";
            s_LayoutHelpButtonsName = "ShieldHelp_Layout";

        }
        else if(MF.RuntimePlatform.IsAmazonFireTV) {
            s_PivotHelpName = "MainHelpAmazonFireController";
            s_LayoutHelpButtonsName = "01Buttons_Layout";
        }

        // A login is only attempted when none is active and either the player asked for one
        // earlier (the SocialLoginEnabled pref) or a service type is configured.
        if(Achievements.IsUserLogged() == false) {	
            if(Achievements.IsUserLogged() == false) {
                if(PlayerPrefs.GetInt("SocialLoginEnabled", 0) == 1 || Achievements.GetServiceType() != E_ServiceType.NO_SERVICE) {
                     try
                    {
                        // The callback reloads local achievement data and rebuilds the current
                        // screen so the social buttons reflect the new login; the bool it receives
                        // is not read. If it fires before initialization, the state is still
                        // E_MS_NONE and only the selection is reset.
                        Achievements.LogUser(delegate(bool logged)
                        {
                          LoadAchievements();
                          ImmediateChangeState() ;
                        });	
                    } catch(Exception e){
                        Debug.LogError("We are not able log in user to the amazon game circle e: " + e);
                    }					
                }
            }
        }
       
    }  

    #region Update methods
    /// <summary>
    /// Both the one-time setup and the per-frame menu logic live here, with m_IsInitialized
    /// choosing between them.
    /// </summary>
    private void LateUpdate()
    {
        if(m_IsInitialized)
        {
             // Check controls
            ControlsUpdate();

            // Completes a deferred switch: ChangeState hid the old pivot and stored it here, and
            // only when that pivot reports it is no longer visible is the new state's pivot shown.
            if( m_PrevPivot && !m_PrevPivot.IsVisible() )
            {
                ImmediateChangeState();
                m_PrevPivot = null;
            }

            // While an ad impression is on screen Escape is passed to the ad wrapper; otherwise
            // Escape quits only when the main menu's button layout is visible.
            if(Input.GetKeyDown(KeyCode.Escape) && CBWrapper.IsImpressionVisible)
            {
                CBWrapper.OnBackPressed();
            }
            else if(Input.GetKeyDown(KeyCode.Escape) && m_LayoutMainButtons.IsVisible())
            {
                // Passing true imitates a release inside the button, which quits the application.
                OnTouchButtonExit(true);
            }
        }
        else
        {
            // Order matters: lookups must come before registration, buttons must be registered
            // before InitMenuItems copies them into focus lists, and the unlock passes need the
            // level and extras buttons to exist.
            PrecacheObjects();
            RegisterDelegates();
            RegisterExtras();

            // Must follow RegisterDelegates and RegisterExtras, because the play, game, level and
            // extras lists are built from the button references those calls store.
            InitMenuItems();

            // Passing false applies only real progress; the debug switch handler calls the same
            // methods with the switch value.
            UnlockLevels(false);
            UnlockExtras(false);

            // From E_MS_NONE there is no previous pivot, so this shows the main menu at once
            // instead of waiting for a hide.
            ChangeState(E_MenuState.E_MS_MAIN);

            // The always-visible pivot is managed outside the state machine; the loading and buy
            // states hide it and OnPromoClose shows it again.
            MFGuiManager.Instance.ShowPivot(m_PivotAlwaysVisible, true);

            Screen.lockCursor = false;

            GuiOptionsMenu.Instance.LateInitialize();

            m_IsInitialized = true;
        }
    }
    #endregion

    #region Object getters
    /// <summary>
    /// Resolves every pivot and layout by name once; later code uses the cached references and does
    /// not check them for null.
    /// </summary>
    private void PrecacheObjects()
    {
        // Prepare links to the pivots
        m_PivotMain = MFGuiManager.Instance.GetPivot(s_PivotMainName);
        m_PivotAbout = MFGuiManager.Instance.GetPivot(s_PivotAboutName);
        m_PivotMore = MFGuiManager.Instance.GetPivot(s_PivotMoreName);
        m_PivotExtrasLayouts = MFGuiManager.Instance.GetPivot(s_PivotExtrasName);
        m_PivotHelp = MFGuiManager.Instance.GetPivot(s_PivotHelpName);
        m_PivotPlay = MFGuiManager.Instance.GetPivot(s_PivotPlayName);
        m_PivotGame = MFGuiManager.Instance.GetPivot(s_PivotGameName);
        m_PivotPlayDif = MFGuiManager.Instance.GetPivot(s_PivotPlayDifName);
        m_PivotLoading = MFGuiManager.Instance.GetPivot(s_PivotLoadingName);
        m_PivotAlwaysVisible = MFGuiManager.Instance.GetPivot(s_PivotAlwaysName); 

        // Each content set has its own level pivot holding a button layout of the same name.
        for (int dlc = 0; dlc < dlcCnt; dlc++)
        {
            m_PivotPlayLev[dlc] = MFGuiManager.Instance.GetPivot(s_PivotPlayLevName[dlc]);       
            m_LayoutPlayLevButtons[dlc] = GuiBaseUtils.GetLayout(s_LayoutPlayLevButtonsName, m_PivotPlayLev[dlc]);
        }

        // Delegates regarding dlc levels
        GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0] , s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate( OnTouchButtonPlayLevBack0) );
        // The two level-select Back buttons are wired here rather than in RegisterDelegates,
        // because they belong to separate pivots; both lead back to the play screen.
        GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[1] , s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLevBack1));

        // Get buttons
        m_LayoutMainButtons = GuiBaseUtils.GetLayout(s_LayoutMainButtonsName, m_PivotMain);
        m_LayoutAboutButtons = GuiBaseUtils.GetLayout(s_LayoutAboutButtonsName, m_PivotAbout);
        m_LayoutMoreButtons = GuiBaseUtils.GetLayout(s_LayoutMoreButtonsName, m_PivotMore);
        m_LayoutHelpButtons = GuiBaseUtils.GetLayout(s_LayoutHelpButtonsName, m_PivotHelp);
        m_LayoutPlayButtons = GuiBaseUtils.GetLayout(s_LayoutPlayButtonsName, m_PivotPlay);
        m_LayoutGameButtons = GuiBaseUtils.GetLayout(s_LayoutGameButtonsName, m_PivotGame);
        m_LayoutPlayDifButtons = GuiBaseUtils.GetLayout(s_LayoutPlayDifButtonsName, m_PivotPlayDif);
        
        // The more-games and social layouts are children of the main pivot, so they appear with it
        // and are then toggled on their own in ImmediateChangeState.
        m_LayoutMoreGamesBtn = GuiBaseUtils.GetLayout(s_LayoutMoreGamesBtnName, m_PivotMain);
        m_LayoutSocial = GuiBaseUtils.GetLayout(s_LayoutSocialName, m_PivotMain);

        m_LayoutPlayConfirm = GuiBaseUtils.GetLayout(s_LayoutPlayConfirmName, m_PivotPlay);
        // Helps for Moga
        m_PivotHelpMoga = MFGuiManager.Instance.GetPivot(s_PivotHelpMogaName);
        m_LayoutHelpMogaButtons = GuiBaseUtils.GetLayout(s_LayoutHelpMogaName, m_PivotHelpMoga);
        // Both controller pictures are fetched up front; ImmediateChangeState shows one of them
        // each time the gamepad help screen opens.
        m_MogaPro_Widget  = m_LayoutHelpMogaButtons.GetWidget(s_MogaProName, true);
        m_MogaPocket_Widget  = m_LayoutHelpMogaButtons.GetWidget(s_MogaPocketName, true);
    }
    #endregion


    /// <summary>
    /// Binds each button's release handler; RegisterButtonDelegate returns the button, and those
    /// kept in fields are later used for visibility, disabling and gamepad focus.
    /// </summary>
    private void RegisterDelegates()
    {
        // Register delegates - Main menu
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonPlayName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlay));
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonAboutName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonAbout));
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonMoreName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonMore));        
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonOptName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonOpt));
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonHelpName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonHelp));        

        // The exit and buy buttons are stored because UpdateExitButton hides exit on narrow
        // screens and IsMenuButtonEnabled checks both before focus may land on them.
        m_ExitButton = GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonExitName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonExit));        
        m_BuyFullButton = GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonBuyFullName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonBuyFull));

        // Register delegates - About menu
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutAboutButtons, s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate(OnAboutButtonBack));

        // Register delegates - More menu
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutMoreButtons, s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate(OnMoreButtonBack));

        // Register delegates - Help
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutHelpButtons, s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate(OnHelpButtonBack));

        // Register delegates - Moga Help
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutHelpMogaButtons, s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate(OnHelpMogaButtonBack));

        // Register delegates - Play menu
        m_BackButtonPlay = GuiBaseUtils.RegisterButtonDelegate(m_LayoutPlayButtons, s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate(OnPlayButtonBack));

        // Register delegates - Game menu
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutGameButtons, s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate(OnGameButtonBack));
        // Button 01 picks the base game and button 02 the second content set; both go on to the
        // same play screen with a different m_Dlc.
        m_GameOrig = GuiBaseUtils.RegisterButtonDelegate(m_LayoutGameButtons, "Game01_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonGameOrig));
        m_GameDlc = GuiBaseUtils.RegisterButtonDelegate(m_LayoutGameButtons, "Game02_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonGameDlc1));
        
        // The resume, new game and level buttons are kept so DisablePlayButtons can lock them
        // while the confirmation overlay is up.
        m_ResumePlayButton = GuiBaseUtils.RegisterButtonDelegate(m_LayoutPlayButtons, s_ButtonResumeName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonResume));
        m_PlayNewButton = GuiBaseUtils.RegisterButtonDelegate(m_LayoutPlayButtons, s_ButtonNewGameName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonNewGame));
        m_PlayLevelButton = GuiBaseUtils.RegisterButtonDelegate(m_LayoutPlayButtons, s_ButtonPlayLevelName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLevel));

        // Messagebox Yes/No
        GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayConfirm, s_ButtonPlayConfirmYesName, null, new GUIBase_Button.ReleaseDelegate( OnTouchButtonPlayYes ) );
        GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayConfirm, s_ButtonPlayConfirmNoName, null, new GUIBase_Button.ReleaseDelegate( OnTouchButtonPlayNo ) );
        
        // Register delegates - Play dif menu
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutPlayDifButtons, s_ButtonPlayDif1ButtonName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayDif1));
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutPlayDifButtons, s_ButtonPlayDif2ButtonName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayDif2));
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutPlayDifButtons, s_ButtonPlayDif3ButtonName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayDif3));
        GuiBaseUtils.RegisterButtonDelegate(m_LayoutPlayDifButtons, s_ButtonBackName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayDifBack));

        // Social delegates
        m_SocialLoginButton =   GuiBaseUtils.RegisterButtonDelegate(m_LayoutSocial, s_ButtonSocialLoginGoogle, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonSocialLogin));
        m_SocialAchievButton =  GuiBaseUtils.RegisterButtonDelegate(m_LayoutSocial, s_ButtonSocialAchiev, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonAchievements));
        m_MoreGamesButton =     GuiBaseUtils.RegisterButtonDelegate(m_LayoutMoreGamesBtn, s_ButtonMoreGames, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonMoreGames));
           
        // Register delegates - main 
        GuiBaseUtils.RegisterFocusDelegate(m_PivotMain, s_LayoutMainButtonsName, new GUIBase_Layout.FocusDelegate(this.OnFocusDelegate));
        
        // Delegates regarding level choice
        RegisterLevelDelegates();
        
        // Delegates regarding Play Demo
        if(m_LayoutMainButtons.GetWidget(s_ButtonPlayDemoName, false) != null) {
            // The demo and showcase buttons exist in some layouts only, so they are registered
            // only when the widget is found.
            GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonPlayDemoName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayDemo));    
        }

        // Delegates regarding Showcase
	if(m_LayoutMainButtons.GetWidget(s_ButtonShowcaseName, false) != null) {    
            GuiBaseUtils.RegisterButtonDelegate(m_LayoutMainButtons, s_ButtonShowcaseName, null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonShowcase));            
        }
    }
   


    /// <summary>
    /// Uses the same 1.4:1 threshold as Start; on the narrow layout the exit button is hidden, and
    /// IsMenuButtonEnabled then skips index 6 during gamepad navigation.
    /// </summary>
    private void UpdateExitButton()
    {
        bool visible = true;
        if((float)Screen.width / (float)Screen.height < 1.4F) {
           visible = false;
        }
        m_ExitButton.Widget.Show(visible, true);    
    }

    /// <summary>
    /// Builds the level button rows: ten for the base game and four for the second set. Each button
    /// records a global level index from 0 to 13 and opens the difficulty screen.
    /// </summary>
    private void RegisterLevelDelegates()
    {
        // Row 0 holds ten buttons; ChangeFocusUp and ChangeFocusDown treat them as two rows of
        // five with Back at index 10.
        m_LevelsButtons[0] = new GUIBase_Button[10]; 

        m_LevelsButtons[0][0] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev01_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev1) );  
        m_LevelsButtons[0][1] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev02_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev2) );
        m_LevelsButtons[0][2] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev03_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev3) );  
        m_LevelsButtons[0][3] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev04_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev4) );  
        m_LevelsButtons[0][4] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev05_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev5) );  
        m_LevelsButtons[0][5] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev06_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev6) );  
        m_LevelsButtons[0][6] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev07_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev7) );  
        m_LevelsButtons[0][7] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev08_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev8) );  
        m_LevelsButtons[0][8] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev09_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev9) );  
        m_LevelsButtons[0][9] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[0], "Lev10_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev10) );  

        // The second content set uses level indices 10 to 13, continuing after the base game's 0
        // to 9, so StartChapterMode receives one global index.
        m_LevelsButtons[1] = new GUIBase_Button[4]; 
        m_LevelsButtons[1][0] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[1], "Lev11_dlc_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev11) );  
        m_LevelsButtons[1][1] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[1], "Lev12_dlc_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev12) );  
        m_LevelsButtons[1][2] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[1], "Lev13_dlc_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev13) );  
        m_LevelsButtons[1][3] = GuiBaseUtils.RegisterButtonDelegate( m_LayoutPlayLevButtons[1], "Lev14_dlc_Button", null, new GUIBase_Button.ReleaseDelegate(OnTouchButtonPlayLev14) );  
    }

    /// <summary>
    /// Names are built with a two-digit number from 1 to 20, so i = 0 looks up "bonus01_Button" and
    /// "01Bonus_Layout", and i = 9 looks up "bonus10_Button" and "10Bonus_Layout".
    /// </summary>
    private void RegisterExtras()
    {
        m_ExtrasButtons    = new GUIBase_Button[numExtras];
        m_ExtrasBackButton = new GUIBase_Button[numExtras];

        for(int i = 0; i < numExtras; i++) {
            string name = "bonus";
            if((i + 1) < 10) {
                name += "0";
            }
            name += (i + 1);
            name += "_Button";
            // Extras grid buttons react on touch through the static delegate table instead of on
            // release; the release delegate argument is null.
            m_ExtrasButtons[i] = GuiBaseUtils.RegisterButtonDelegate(m_LayoutMoreButtons, name, s_ExtrasDelg[i], null);
        }

        // Each extra's layout sits under the shared extras pivot, and its Back button returns to
        // the grid through ExtrasBack.
        m_ExtrasLayouts = new GUIBase_Layout[numExtras];
        for(int i = 0; i < numExtras; i++) {
            string name = string.Empty;
            if((i + 1) < 10) {
                name += "0";
            }
            name += (i + 1);
            name += "Bonus_Layout";
            m_ExtrasLayouts[i] = GuiBaseUtils.GetLayout(name, m_PivotExtrasLayouts);
            m_ExtrasBackButton[i] = GuiBaseUtils.RegisterButtonDelegate( m_ExtrasLayouts[i], "Back_Button", null, new GUIBase_Button.ReleaseDelegate( ExtrasBack ) );
        }
    }

    /// <summary>
    /// Attaches the unlock-all switch and its label on the always-visible pivot and marks both to
    /// appear with their layout; OnUnlockLevels reads this switch.
    /// </summary>
    private void RegisterDebugMenus()
    {
        // Add debug menu switches
        GUIBase_Layout lay            = GuiBaseUtils.GetLayout("AlwaysVisible_Layout", m_PivotAlwaysVisible);
        m_UnlockAllLevels             = GuiBaseUtils.RegisterSwitchDelegate(lay, "Unlock_All_Levels", this.OnUnlockLevels);
        m_UnlockAllLevels.Widget.m_VisibleOnLayoutShow = true;    
        GUIBase_Widget widget         = lay.GetWidget("Label_Unlock_All_Levels", true);
        widget.m_VisibleOnLayoutShow  = true;
    }

    /// <summary>
    /// Each list is ordered as the gamepad walks it, and the hard-coded indices in the focus,
    /// default and enabled helpers depend on this order.
    /// </summary>
    private void InitMenuItems()
    {
        // Array of all possible controllable buttons
        MenuItems[(int)E_MenuState.E_MS_NONE] = new System.Collections.ArrayList( );

        // Main menu indices: 0 buy full, 1 play, 2 help, 3 options, 4 more, 5 about, 6 exit, then
        // 7 social login, 8 achievements and 9 more games on the upper row.
        MenuItems[(int)E_MenuState.E_MS_MAIN] = new System.Collections.ArrayList( );
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutMainButtons, s_ButtonBuyFullName));
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutMainButtons, s_ButtonPlayName));
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutMainButtons, s_ButtonHelpName));
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutMainButtons, s_ButtonOptName));
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutMainButtons, s_ButtonMoreName));
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutMainButtons, s_ButtonAboutName));
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutMainButtons, s_ButtonExitName));
        
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutSocial, s_ButtonSocialLoginGoogle));
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutSocial, s_ButtonSocialAchiev));
        MenuItems[(int)E_MenuState.E_MS_MAIN].Add(GuiBaseUtils.GetButton(m_LayoutMoreGamesBtn, s_ButtonMoreGames));

        MenuItems[(int)E_MenuState.E_MS_ABOUT] = new System.Collections.ArrayList( );
        MenuItems[(int)E_MenuState.E_MS_ABOUT].Add(GuiBaseUtils.GetButton(m_LayoutAboutButtons, s_ButtonBackName));

        // Extras grid: indices 0 to 19 are the extras in a four-column layout and index 20 is
        // Back, which GetCurrentMenuBackButton takes as the last entry.
        MenuItems[(int)E_MenuState.E_MS_MORE] = new System.Collections.ArrayList( );  
        foreach(GUIBase_Button item in m_ExtrasButtons)
            MenuItems[(int)E_MenuState.E_MS_MORE].Add(item); 
        MenuItems[(int)E_MenuState.E_MS_MORE].Add(GuiBaseUtils.GetButton(m_LayoutMoreButtons, s_ButtonBackName));

        MenuItems[(int)E_MenuState.E_MS_OPT] = new System.Collections.ArrayList( );

        MenuItems[(int)E_MenuState.E_MS_HELP] = new System.Collections.ArrayList( );
        MenuItems[(int)E_MenuState.E_MS_HELP].Add(GuiBaseUtils.GetButton(m_LayoutHelpButtons, s_ButtonBackName));
        
        MenuItems[(int)E_MenuState.E_MS_HELP_MOGA] = new System.Collections.ArrayList( );
        MenuItems[(int)E_MenuState.E_MS_HELP_MOGA].Add(GuiBaseUtils.GetButton(m_LayoutHelpMogaButtons, s_ButtonBackName));

        // Play screen indices: 0 resume, 1 new game, 2 level select, 3 back, then 4 yes and 5 no
        // on the confirmation overlay.
        MenuItems[(int)E_MenuState.E_MS_PLAY] = new System.Collections.ArrayList( );
        MenuItems[(int)E_MenuState.E_MS_PLAY].Add(m_ResumePlayButton);
        MenuItems[(int)E_MenuState.E_MS_PLAY].Add(m_PlayNewButton);
        MenuItems[(int)E_MenuState.E_MS_PLAY].Add(m_PlayLevelButton);
        MenuItems[(int)E_MenuState.E_MS_PLAY].Add(GuiBaseUtils.GetButton(m_LayoutPlayButtons, s_ButtonBackName));
        MenuItems[(int)E_MenuState.E_MS_PLAY].Add( GuiBaseUtils.GetButton( m_LayoutPlayConfirm, s_ButtonPlayConfirmYesName ) );
        MenuItems[(int)E_MenuState.E_MS_PLAY].Add( GuiBaseUtils.GetButton( m_LayoutPlayConfirm, s_ButtonPlayConfirmNoName ) );
        
        MenuItems[(int)E_MenuState.E_MS_GAME] = new System.Collections.ArrayList( );
        MenuItems[(int)E_MenuState.E_MS_GAME].Add(m_GameOrig);
        MenuItems[(int)E_MenuState.E_MS_GAME].Add(m_GameDlc);
        MenuItems[(int)E_MenuState.E_MS_GAME].Add(GuiBaseUtils.GetButton(m_LayoutGameButtons, s_ButtonBackName));
        
        MenuItems[(int)E_MenuState.E_MS_PLAY_DIF] = new System.Collections.ArrayList( );
        MenuItems[(int)E_MenuState.E_MS_PLAY_DIF].Add(GuiBaseUtils.GetButton(m_LayoutPlayDifButtons, s_ButtonPlayDif1ButtonName));
        MenuItems[(int)E_MenuState.E_MS_PLAY_DIF].Add(GuiBaseUtils.GetButton(m_LayoutPlayDifButtons, s_ButtonPlayDif2ButtonName));
        MenuItems[(int)E_MenuState.E_MS_PLAY_DIF].Add(GuiBaseUtils.GetButton(m_LayoutPlayDifButtons, s_ButtonPlayDif3ButtonName));
        MenuItems[(int)E_MenuState.E_MS_PLAY_DIF].Add(GuiBaseUtils.GetButton(m_LayoutPlayDifButtons, s_ButtonBackName));
        
        // Level lists are the row's buttons followed by Back, so Back sits at index equal to the
        // row length (10 here, 4 for the second set).
        MenuItems[(int)E_MenuState.E_MS_PLAY_LEV] = new System.Collections.ArrayList( );
        foreach(GUIBase_Button item in m_LevelsButtons[0])
            MenuItems[(int)E_MenuState.E_MS_PLAY_LEV].Add(item); 
        MenuItems[(int)E_MenuState.E_MS_PLAY_LEV].Add(GuiBaseUtils.GetButton(m_LayoutPlayLevButtons[0], s_ButtonBackName));
       
        MenuItems[(int)E_MenuState.E_MS_PLAY_LEV_DLC] = new System.Collections.ArrayList( );
        foreach(GUIBase_Button item in m_LevelsButtons[1])
            MenuItems[(int)E_MenuState.E_MS_PLAY_LEV_DLC].Add(item); 
        MenuItems[(int)E_MenuState.E_MS_PLAY_LEV_DLC].Add(GuiBaseUtils.GetButton(m_LayoutPlayLevButtons[1], s_ButtonBackName));
       
        MenuItems[(int)E_MenuState.E_MS_LOADING] = new System.Collections.ArrayList( );

        MenuItems[(int)E_MenuState.E_MS_BUY] = new System.Collections.ArrayList( );
    }

    #region Event callbacks    

    /// <summary>
    /// Takes the state from the debug switch itself, not from the parameter, and uses it to unlock
    /// or restore both levels and extras together.
    /// </summary>
    private void OnUnlockLevels( bool unlock )
    {
        Debug.Log("OnUnlockLevels " + m_UnlockAllLevels.GetValue());
        // The Unity object check first guards against the switch not having been registered.
        bool bTest = m_UnlockAllLevels && m_UnlockAllLevels.GetValue();
        UnlockLevels(bTest);
        UnlockExtras(bTest);
    }
    #endregion
            
    #region Main Chap menu functionality
    /// <summary>
    /// Switching is split in two: this method hides the current pivot and records it in
    /// m_PrevPivot, and LateUpdate calls ImmediateChangeState once that pivot has finished hiding.
    /// Only when no pivot was recorded does the new one appear at once.
    /// </summary>
    private void ChangeState( E_MenuState newState )
    {        
        // Hide previous
        switch( m_CurrentState )
        {
            case E_MenuState.E_MS_MAIN:         MFGuiManager.Instance.ShowPivot( m_PivotMain, false ); m_PrevPivot = m_PivotMain; break;
            case E_MenuState.E_MS_ABOUT:        MFGuiManager.Instance.ShowPivot( m_PivotAbout, false ); m_PrevPivot = m_PivotAbout;  break;
            case E_MenuState.E_MS_MORE:         MFGuiManager.Instance.ShowPivot( m_PivotMore, false ); m_PrevPivot = m_PivotMore; break;            
            // OnOptionsHide leaves the options state by setting the state directly, so this branch
            // only logs and leaves m_PrevPivot unchanged.
            case E_MenuState.E_MS_OPT:          Debug.LogError("Z GuiOptions se nevracime nastavenim statu ale voolame delegate ktery se prepne rovnou do main menu."); break;
            case E_MenuState.E_MS_HELP:         MFGuiManager.Instance.ShowPivot( m_PivotHelp, false ); m_PrevPivot = m_PivotHelp; break;          
            case E_MenuState.E_MS_HELP_MOGA:        MFGuiManager.Instance.ShowPivot( m_PivotHelpMoga, false ); m_PrevPivot = m_PivotHelpMoga; break;             
            case E_MenuState.E_MS_PLAY:         MFGuiManager.Instance.ShowPivot( m_PivotPlay, false ); m_PrevPivot = m_PivotPlay; break;         	
            case E_MenuState.E_MS_GAME:         MFGuiManager.Instance.ShowPivot( m_PivotGame, false ); m_PrevPivot = m_PivotGame; break;        	
            case E_MenuState.E_MS_PLAY_DIF:     MFGuiManager.Instance.ShowPivot( m_PivotPlayDif, false ); m_PrevPivot = m_PivotPlayDif; break;        	
            case E_MenuState.E_MS_PLAY_LEV:     MFGuiManager.Instance.ShowPivot( m_PivotPlayLev[0], false ); m_PrevPivot = m_PivotPlayLev[0]; break;        	
            case E_MenuState.E_MS_PLAY_LEV_DLC:     MFGuiManager.Instance.ShowPivot( m_PivotPlayLev[1], false ); m_PrevPivot = m_PivotPlayLev[1]; break;        	
            case E_MenuState.E_MS_LOADING:      MFGuiManager.Instance.ShowPivot( m_PivotLoading, false ); m_PrevPivot = m_PivotLoading; break;        	
            case E_MenuState.E_MS_BUY:  break;
            // Only E_MS_NONE lands here, clearing any pending pivot so the new state is shown
            // immediately.
            default: m_PrevPivot = null; break;
        };

        // Setup new state
        m_CurrentState = newState;

        // While a hide is pending, the new state is stored but not shown; a second ChangeState
        // before it completes overwrites m_PrevPivot with the next pivot to hide.
        if( m_PrevPivot != null ) return;
        ImmediateChangeState();
    }

    /// <summary>
    /// Shows whatever m_CurrentState asks for without hiding anything, then clears the gamepad
    /// selection so the new screen picks its own default.
    /// </summary>
    private void ImmediateChangeState()
    {
        switch( m_CurrentState )
        {
            case E_MenuState.E_MS_MAIN:          
            {                  
                MFGuiManager.Instance.ShowPivot( m_PivotMain, true );
                // The more-games layout depends on the ad wrapper's readiness, which is why the
                // more-apps-ready event in Awake calls this method again.
                MFGuiManager.Instance.ShowLayout(m_LayoutMoreGamesBtn, ShowMoreGames);
                MFGuiManager.Instance.ShowLayout(m_LayoutSocial, ShowSocial);
                // Exactly one social button is visible: login while no user is signed in,
                // achievements once one is.
                if(ShowSocial) {
                    m_SocialLoginButton.Widget.Show(!IsSocialLogged, true);
                    m_SocialAchievButton.Widget.Show(IsSocialLogged, true);
                }
                UpdateExitButton();

                break;
            }

            case E_MenuState.E_MS_ABOUT:        MFGuiManager.Instance.ShowPivot( m_PivotAbout, true ); break;
            case E_MenuState.E_MS_MORE:         MFGuiManager.Instance.ShowPivot( m_PivotMore, true ); break; 
            case E_MenuState.E_MS_OPT:          GuiOptionsMenu.Instance.Show();  break;
            case E_MenuState.E_MS_HELP:         MFGuiManager.Instance.ShowPivot( m_PivotHelp, true ); break;
            case E_MenuState.E_MS_HELP_MOGA:    
                MFGuiManager.Instance.ShowPivot( m_PivotHelpMoga, true ); 
                // Only one controller picture is shown, chosen by the model check at the moment
                // the screen opens.
                if(MogaGamepad.IsMogaPro()) {
                    m_MogaPro_Widget.Show(true, true);
                }
                else {
                    m_MogaPocket_Widget.Show(true, true);
                }
                break;
            case E_MenuState.E_MS_PLAY:         
            {
                MFGuiManager.Instance.ShowPivot( m_PivotPlay, true ); 
                // The resume button is shown only when a saved single-player game exists for the
                // chosen content set, and the confirmation overlay always starts hidden.
                MFGuiManager.Instance.ShowWidget(m_ResumePlayButton.Widget, Game.Instance.IsResumePossible( E_GameType.SinglePlayer, m_Dlc ), true);
                MFGuiManager.Instance.ShowLayout(m_LayoutPlayConfirm, false);
                break;
            }            
            case E_MenuState.E_MS_GAME:         MFGuiManager.Instance.ShowPivot( m_PivotGame, true ); break;
            case E_MenuState.E_MS_PLAY_DIF:     MFGuiManager.Instance.ShowPivot( m_PivotPlayDif, true ); break;            
            case E_MenuState.E_MS_PLAY_LEV:     MFGuiManager.Instance.ShowPivot( m_PivotPlayLev[0], true ); break;            
            case E_MenuState.E_MS_PLAY_LEV_DLC: MFGuiManager.Instance.ShowPivot( m_PivotPlayLev[1], true ); break;            
            case E_MenuState.E_MS_LOADING:      
            {
                MFGuiManager.Instance.ShowPivot( m_PivotAlwaysVisible, false );  // Zde je to o umrtveni 
                MFGuiManager.Instance.ShowPivot( m_PivotLoading, true ); 
                break;
            }
            case E_MenuState.E_MS_BUY:          
            {
                MFGuiManager.Instance.ShowPivot( m_PivotAlwaysVisible, false );  // Zde je to o umrtveni 
                // The promo screen takes over; its close delegate leads back through OnPromoClose,
                // which also restores the always-visible pivot.
                GuiBuyPromo.Instance.m_OnPromoClose_Delegate = new GuiBuyPromo.PromoCloseDelegate(OnPromoClose);
                GuiBuyPromo.Instance.Run(false);
                break;
            }
        };
        // Every shown state starts with no highlight and skips one frame of gamepad input.
        ResetSelectionButton();
    }

    /// <summary>
    /// Bypasses ChangeState because the options menu has already hidden itself and there is no
    /// pivot of this class to wait for.
    /// </summary>
    void OnOptionsHide()
    {
        m_CurrentState = E_MenuState.E_MS_MAIN;
        ImmediateChangeState();
    }
    #endregion    
    
    #region Main menu callbacks
    /// <summary>
    /// Each touch handler receives whether the release happened inside the button, and acts only
    /// when it did.
    /// </summary>
    private void OnTouchButtonPlay( bool inside ) 						
    { 
        if( inside ) 
        {
            ChangeState( E_MenuState.E_MS_GAME );
        }
    }
    private void OnTouchButtonPlayDemo( bool inside ) 						
    { 
        if( inside ) 
        {
        }
    }
    private void OnTouchButtonShowcase( bool inside ) 						
    { 
        if( inside ) 
        {
            // The half-second delay gives LateUpdate time to finish the deferred switch to the
            // loading pivot before the showcase scene starts loading.
            ChangeState( GuiMainMenu.E_MenuState.E_MS_LOADING );
            Invoke("LoadShowcase", 0.5F);
        }
    }
    void LoadShowcase() {
        Application.LoadLevel( "level_showcase" );
    }
    private void OnTouchButtonAbout( bool inside ) 							
    { 
        if( inside )
        {
            // Before the credits open, the sprite material's _TimeOffs is set to minus the time
            // since the level loaded; if the object is missing, only an error is logged and the
            // screen still opens.
            GameObject ob = GameObject.Find("Credits_Sprite");
            if(ob) {
                GUIBase_Widget widget = ob.GetComponent("GUIBase_Widget") as GUIBase_Widget;
                if(widget) {
                    widget.m_Material.SetFloat("_TimeOffs",  -Time.timeSinceLevelLoad);
                }
            }
            else {
                Debug.LogError("Cannot find Credits_Sprite object");
            }

            ChangeState( E_MenuState.E_MS_ABOUT );
        }
    }
    private void OnTouchButtonMore( bool inside ) 							
    { 
        if( inside ) 
        { 
            ChangeState( E_MenuState.E_MS_MORE); 
        }
    }
    private void OnTouchButtonOpt( bool inside ) 						
    { 
        if( inside ) 
        {
            ChangeState( E_MenuState.E_MS_OPT );
        }
    }
    private void OnTouchButtonHelp( bool inside )
    { 
        if( inside ) 
        {
            // A connected gamepad of the type checked here gets its own help screen with a
            // controller picture; otherwise the general help pivot is used.
            if(MogaGamepad.IsConnected()) {
                ChangeState( E_MenuState.E_MS_HELP_MOGA ); 
            }
            else {
                ChangeState( E_MenuState.E_MS_HELP ); 
            }
        }
    }

    private void OnTouchButtonBuyFull( bool inside )
    {
        if(inside == false)
            return;

        ChangeState( E_MenuState.E_MS_BUY );
    }
    /// <summary>
    /// Also called from LateUpdate when Escape is pressed on the main menu.
    /// </summary>
    private void OnTouchButtonExit( bool inside )							
    { 
        if( inside ) { Application.Quit(); }
    }
    #endregion

    #region About menu callbacks
    /// <summary>
    /// Back buttons of single-level screens return straight to the main menu.
    /// </summary>
    private void OnAboutButtonBack( bool inside ) 							{ if( inside ) { ChangeState( E_MenuState.E_MS_MAIN ); } }
    #endregion

    #region Help
    private void OnHelpButtonBack( bool inside ) 							{ if( inside ) { ChangeState( E_MenuState.E_MS_MAIN ); } }
    // moga
    private void OnHelpMogaButtonBack( bool inside ) 							{ if( inside ) { ChangeState( E_MenuState.E_MS_MAIN ); } }
    #endregion	    
    
    #region More menu callbacks
    private void OnMoreButtonBack( bool inside ) 							{ if( inside ) { ChangeState( E_MenuState.E_MS_MAIN ); } }
    #endregion

    #region Play menu callbacks
    /// <summary>
    /// Back from the play screen goes to the game choice screen, not the main menu, because the
    /// play screen is entered from there.
    /// </summary>
    private void OnPlayButtonBack( bool inside )
    { 
        if( inside ) 
        { 
            ChangeState( GuiMainMenu.E_MenuState.E_MS_GAME); 
        } 
    }
    private void OnGameButtonBack( bool inside )
    { 
        if( inside ) 
        { 
            ChangeState( GuiMainMenu.E_MenuState.E_MS_MAIN); 
        } 
    }
    
    /// <summary>
    /// With a resumable save, New Game first asks for confirmation over the play pivot; without one
    /// it goes straight to difficulty. Both paths clear m_LevelIdx so StartGame begins from the
    /// start.
    /// </summary>
    private void OnTouchButtonNewGame( bool inside )
    {  
        if( inside ) 
        {
            // The confirmation stays inside the play state, so only the overlay, the button locks
            // and the selection change, not the pivot.
            if(Game.Instance.IsResumePossible( E_GameType.SinglePlayer, m_Dlc )) 
            {
                m_LevelIdx = -1;
                DisablePlayButtons(true);
                MFGuiManager.Instance.ShowLayout(m_LayoutPlayConfirm, true);
                ResetSelectionButton();
            }
            else
            {
                m_LevelIdx = -1;
                ChangeState( GuiMainMenu.E_MenuState.E_MS_PLAY_DIF);
            }
        }
    }

    /// <summary>
    /// Locks the three play choices and hides Back while the confirmation is up, leaving Yes and No
    /// as the only usable buttons; passing false restores them.
    /// </summary>
    private void DisablePlayButtons(bool disable)
    {
        m_ResumePlayButton.SetDisabled(disable);
        m_PlayNewButton.SetDisabled(disable);
        m_PlayLevelButton.SetDisabled(disable);
        m_BackButtonPlay.Widget.Show(!disable, true);
    }

    private void OnTouchButtonPlayLevel( bool inside )
    {  
        // The level list opened depends on the content set chosen on the game screen, and the
        // matching back handler returns to the play screen.
        if( inside ) { ChangeState( m_Dlc == 0 ? GuiMainMenu.E_MenuState.E_MS_PLAY_LEV : GuiMainMenu.E_MenuState.E_MS_PLAY_LEV_DLC ); } 
    }
    //
    private void OnTouchButtonPlayYes( bool inside ) {        
        // Confirming a new game unlocks the play buttons before leaving, so they are usable again
        // if the player comes back.
        if( inside ){ 
             DisablePlayButtons(false);
             ChangeState(E_MenuState.E_MS_PLAY_DIF);             
        }
    }

    private void OnTouchButtonPlayNo(bool inside ) {
        if( inside ){
             DisablePlayButtons(false);             
             // ChangeState back into the play state hides and re-shows its pivot, and
             // ImmediateChangeState then hides the confirmation overlay.
             ChangeState(E_MenuState.E_MS_PLAY);             
             ResetSelectionButton();
        }
    }

    //
    private void OnTouchButtonPlayLevBack0( bool inside ) {  if( inside ) { ChangeState( E_MenuState.E_MS_PLAY ); } }  // It's different for dlcs, they have different pivot
    /// <summary>
    /// Both content sets return to the same play screen; separate handlers exist because each level
    /// pivot has its own Back button.
    /// </summary>
    private void OnTouchButtonPlayLevBack1( bool inside ) {  if( inside ) { ChangeState( E_MenuState.E_MS_PLAY ); } }

    //
    private void OnTouchButtonPlayLev1( bool inside )  { if( inside ) { m_LevelIdx = 0; ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev2( bool inside )  { if( inside ) { m_LevelIdx = 1;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev3( bool inside )  { if( inside ) { m_LevelIdx = 2;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev4( bool inside )  { if( inside ) { m_LevelIdx = 3;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } } 
    private void OnTouchButtonPlayLev5( bool inside )  { if( inside ) { m_LevelIdx = 4;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } } 
    private void OnTouchButtonPlayLev6( bool inside )  { if( inside ) { m_LevelIdx = 5;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev7( bool inside )  { if( inside ) { m_LevelIdx = 6;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev8( bool inside )  { if( inside ) { m_LevelIdx = 7;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev9( bool inside )  { if( inside ) { m_LevelIdx = 8;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev10( bool inside ) { if( inside ) { m_LevelIdx = 9;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    /// <summary>
    /// Indices 10 to 13 belong to the second content set's buttons, following on from the base
    /// game's 0 to 9.
    /// </summary>
    private void OnTouchButtonPlayLev11( bool inside ) { if( inside ) { m_LevelIdx = 10;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev12( bool inside ) { if( inside ) { m_LevelIdx = 11;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev13( bool inside ) { if( inside ) { m_LevelIdx = 12;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }
    private void OnTouchButtonPlayLev14( bool inside ) { if( inside ) { m_LevelIdx = 13;  ChangeState( E_MenuState.E_MS_PLAY_DIF ); } }

    //
    private void OnTouchButtonPlayDifBack( bool inside ) { if( inside ) { ChangeState( E_MenuState.E_MS_PLAY ); } }
    
    /// <summary>
    /// Each difficulty button starts the same coroutine, which reads m_LevelIdx and m_Dlc as left
    /// by the earlier screens.
    /// </summary>
    private void OnTouchButtonPlayDif1( bool inside )
    { 
        if( inside ) { StartCoroutine(StartGame(E_GameDifficulty.Easy)); }
    }
    private void OnTouchButtonPlayDif2( bool inside )
    { 
        if( inside ) { StartCoroutine(StartGame(E_GameDifficulty.Normal)); }
    }
    private void OnTouchButtonPlayDif3( bool inside )
    { 
        if( inside ) { StartCoroutine(StartGame(E_GameDifficulty.Hard)); }
    }

    private void OnTouchButtonResume( bool inside )
    { 
        if( inside ) 
        { 
            // The save is checked again here, so the coroutine only starts when resuming is
            // possible.
            if(Game.Instance.IsResumePossible( E_GameType.SinglePlayer, m_Dlc ))
                StartCoroutine(ResumePlay());
        }
    }

    private void OnTouchButtonGameOrig( bool inside )
    { 
        if( inside ) 
        {             
            // Storing the content set here decides which save, level list and new-game path the
            // following screens use.
            m_Dlc = 0;
            ChangeState( E_MenuState.E_MS_PLAY);
        }
    }
    private void OnTouchButtonGameDlc1( bool inside )
    { 
        if( inside ) 
        {
            m_Dlc = 1;
            ChangeState( E_MenuState.E_MS_PLAY);
        }
    }

    private void OnTouchButtonSocialLogin( bool inside ) {
        if( inside ) {
            // The pref survives the reload, so when this menu's Start runs again it attempts the
            // login; reloading scene 0 restarts from the first scene in the build.
            PlayerPrefs.SetInt("SocialLoginEnabled", 1);
            Application.LoadLevel(0);           
        }
    }

    private void OnTouchButtonAchievements( bool inside ) {
        if( inside ) {
            // The 0.2 s delayed call runs only once even if the button is pressed repeatedly
            // within that time.
            if(!IsInvoking("ShowAchievementList"))
                Invoke("ShowAchievementList", 0.2F);
 
        }         
    }

    /// <summary>
    /// Shows the list only if the user is still signed in when the delayed call runs.
    /// </summary>
    void ShowAchievementList() {
        if(Achievements.IsUserLogged()) {
            Achievements.ShowAchievements();
        }
    }

    private void OnTouchButtonMoreGames(bool inside) {
        if(inside) {
            CBWrapper.ShowMoreApps();
        }
    }

    /// <summary>
    /// Shows the loading pivot and fades the music over one second before handing over to the
    /// game's resume.
    /// </summary>
    IEnumerator  ResumePlay()
    {
        ChangeState(E_MenuState.E_MS_LOADING);
        StartCoroutine(FadeOutMenuMusic_Coroutine(1.0F));
        yield return new WaitForSeconds(1.0F);
        Game.Instance.ResumeSinglePlayer(m_Dlc);
    }

    /// <summary>
    /// Branches on the stored choices: m_LevelIdx -1 with content set 0 plays the intro movie and
    /// starts a new base game, -1 with set 1 starts the second set without a movie, and any other
    /// index starts chapter mode at that global level index.
    /// </summary>
    IEnumerator  StartGame(E_GameDifficulty dif)
    {      
        ChangeState(E_MenuState.E_MS_LOADING);
        StartCoroutine(FadeOutMenuMusic_Coroutine(1.0F));
        // The one-second wait runs alongside the music fade started above; WaitForSeconds uses
        // scaled time, which Awake set to 1.
        yield return new WaitForSeconds(1.0F);

        // Start game
        if(m_LevelIdx == -1 && m_Dlc == 0)
        {
            // Extends the screen timeout while the full-screen movie plays, since the movie takes
            // input away from the game.
            Game.PauseScreenTimeout( 120.0f );
            
            // Play intro movie 
            Handheld.PlayFullScreenMovie("introHD.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput,FullScreenMovieScalingMode.AspectFit);
            
            // Turn off Loading pivot
            ChangeState(E_MenuState.E_MS_LOADING);
            // Waiting for the end of the frame lets the pivot change above apply before
            // StartNewGame runs.
            yield return new WaitForEndOfFrame();

            Game.Instance.StartNewGame(dif, m_Dlc);            
        }
        else if( m_LevelIdx == -1 && m_Dlc == 1 ) { 
            // Calling ChangeState in the loading state hides the loading pivot and records it as
            // pending, so if this component keeps running, LateUpdate shows it again once it is
            // hidden.
            ChangeState(E_MenuState.E_MS_LOADING);
            yield return new WaitForEndOfFrame();
            Game.Instance.StartNewGame(dif, m_Dlc);            
        }
        else
        {
            // The level index is global, so the content set is not passed.
            Game.Instance.StartChapterMode(m_LevelIdx, dif);
        }
    }
    #endregion

    #region Menu music
    /// <summary>
    /// Fades the menu music to silence over fadeTime, scaled by the stored MusicVolume; if no audio
    /// source is assigned it only logs a warning.
    /// </summary>
    IEnumerator FadeOutMenuMusic_Coroutine(float fadeTime)
    {
        if(!m_MenuMusic)
        {
            Debug.LogWarning("Music is not assigned");
            yield break;
        }

        // Real time is used so the fade keeps going even if Time.timeScale changes during loading.
        float beginFadeTime = Time.realtimeSinceStartup;

        while(Time.realtimeSinceStartup - beginFadeTime <= fadeTime)
        {
            // The fraction falls linearly: with fadeTime 1.0 and MusicVolume 0.8, after 0.25 s the
            // factor is 0.75 and the applied volume is 0.6.
            float volume = 1.0F - Mathf.Min((Time.realtimeSinceStartup - beginFadeTime) / fadeTime, 1.0F);
            m_MenuMusic.volume = volume * MusicVolume;             
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion

    #region Focus delegate
    /// <summary>
    /// Always returns -1 to the focus system of the main layout.
    /// </summary>
    private int OnFocusDelegate( int currentFocusID, GUIBase_Layout.E_FocusChangeDir dir )
    {
        return -1;
    }
    #endregion
   
    #region Level unlock code

    /// <summary>
    /// A level button is enabled when its one-based position is at most the unlocked count, or when
    /// unlockAll is set. For example, an unlocked count of 3 enables buttons 0 to 2 and disables 3
    /// to 9, and a count of 0 disables the whole row.
    /// </summary>
    void UnlockLevels(bool unlockAll)
    {
        for(int dlc = 0; dlc < dlcCnt; dlc++)
        {
            var maxUnlockedMission = Game.Instance.GetUnlockedMission(dlc);  // Zero for first mission in the world
            for(int mis = 0; mis < m_LevelsButtons[dlc].Length; mis++)
            {
                  // The || binds before ?:, so either condition gives false, which enables the
                  // button.
                  bool disabled = ((mis + 1) <= maxUnlockedMission ) || unlockAll == true ? false : true; 
                  m_LevelsButtons[dlc][mis].SetDisabled(disabled);
            }
        }
    }
    #endregion

    #region tajné místnosti
    /// <summary>
    /// Extra i is enabled when collectible i+1 has been found (ids start at 1) or when unlock is
    /// true.
    /// </summary>
    void UnlockExtras( bool unlock )
    {
        for(int i = 0; i < numExtras; i++) {
            bool enabled = InteractionObjectCollectible.CollectibleFound(i + 1) || unlock;
            m_ExtrasButtons[i].SetDisabled(!enabled);
        }
    }

    /// <summary>
    /// Opening an extra hides the grid pivot directly, outside ChangeState, so the state stays
    /// E_MS_MORE and m_ShowingExtras records which layout is open.
    /// </summary>
    void ShowExtras( int idx )
    {
        MFGuiManager.Instance.ShowPivot(m_PivotMore, false);
        MFGuiManager.Instance.ShowLayout(m_ExtrasLayouts[idx], true);
        m_ShowingExtras = idx;
    }

    /// <summary>
    /// Hides the open extra, if any, and shows the grid again; 0.1 s later the current gamepad
    /// selection receives its hover again.
    /// </summary>
    void ReturnFromExtras()
    {
        if(m_ShowingExtras > -1) {
            MFGuiManager.Instance.ShowLayout(m_ExtrasLayouts[m_ShowingExtras], false);
            m_ShowingExtras = -1;
        }
        MFGuiManager.Instance.ShowPivot(m_PivotMore, true);
        Invoke("UpdateSelectionDelayed", 0.1F);
    }

    /// <summary>
    /// The handlers are static because s_ExtrasDelg is a static initializer; each one forwards to
    /// the live menu with the zero-based index of its extra.
    /// </summary>
    static void ExtrasBack( bool inside ) { if( inside ) { Instance.ReturnFromExtras(); } }
    static void TouchExtra01() { Instance.ShowExtras(0); }
    static void TouchExtra02() { Instance.ShowExtras(1); }
    static void TouchExtra03() { Instance.ShowExtras(2); }
    static void TouchExtra04() { Instance.ShowExtras(3); }
    static void TouchExtra05() { Instance.ShowExtras(4); }
    static void TouchExtra06() { Instance.ShowExtras(5); }
    static void TouchExtra07() { Instance.ShowExtras(6); }
    static void TouchExtra08() { Instance.ShowExtras(7); }
    static void TouchExtra09() { Instance.ShowExtras(8); }
    static void TouchExtra10() { Instance.ShowExtras(9); }
    static void TouchExtra11() { Instance.ShowExtras(10); }
    static void TouchExtra12() { Instance.ShowExtras(11); }
    static void TouchExtra13() { Instance.ShowExtras(12); }
    static void TouchExtra14() { Instance.ShowExtras(13); }
    static void TouchExtra15() { Instance.ShowExtras(14); }
    static void TouchExtra16() { Instance.ShowExtras(15); }
    static void TouchExtra17() { Instance.ShowExtras(16); }
    static void TouchExtra18() { Instance.ShowExtras(17); }
    static void TouchExtra19() { Instance.ShowExtras(18); }
    static void TouchExtra20() { Instance.ShowExtras(19); }

    #endregion

    #region Gamepad menu support

    /// <summary>
    /// Polls the gamepad once per LateUpdate. Nothing is read while loading or before
    /// initialization, and only one direction or action is handled per update, in the order left,
    /// right, up, down, ok, back.
    /// </summary>
    void ControlsUpdate()
    {
        if(!m_IsInitialized || m_CurrentState == E_MenuState.E_MS_NONE || m_CurrentState == E_MenuState.E_MS_LOADING)
            return;

        // One update is skipped after each screen change, since ResetSelectionButton sets this to
        // 1.
        if(m_SkipInputFrames > 0) {
            m_SkipInputFrames --;
            return;
        }

        // With a gamepad connected and nothing selected, this update only places the default
        // highlight.
        if(HighlightButton && (MenuSelection == -1)) {
            HighlightDefaultButton();
            return;
        }      

        // Update must come before the Pressed queries so they see this frame's input.
        MenuCtrl.Update();

        if(MenuCtrl.PressedLeft()) {
            ChangeFocusLeft();
        }
        else if(MenuCtrl.PressedRight()) {
            ChangeFocusRight();
        }
        else if(MenuCtrl.PressedUp()) {
            ChangeFocusUp();
        }
        else if(MenuCtrl.PressedDown()) {
            ChangeFocusDown();
        }
        else if(MenuCtrl.PressedOk()) {
            PressFocusButton();
        }
        else if(MenuCtrl.PressedBack()) {
            PressBackButton();
        }
    }

    /// <summary>
    /// Moves focus to the previous enabled item in list order. Example on the main menu: from 5
    /// (about) it goes to 4 (more); from 7 (login) it goes to 6 (exit), or to 5 when exit is hidden
    /// on a narrow screen.
    /// </summary>
    void ChangeFocusLeft() {
        if(MenuSelection == -1) {
            HighlightDefaultButton();
            return;
        }
        // An open extra has a single focus target, its Back button, so arrows do nothing.
        if(m_CurrentState == E_MenuState.E_MS_MORE && m_ShowingExtras != -1) {
            return;
        }

        if (MenuSelection > 0)   // Neni to v horejsi casti menu
        {
            // On the main menu, leftwards from play (1) is blocked, so the buy button at 0 can
            // only be reached with up.
            if (m_CurrentState == E_MenuState.E_MS_MAIN && MenuSelection == 1) {
                // Courses nejsou.. 
                return;
            } else if (m_CurrentState == E_MenuState.E_MS_BUY) {
                // Buy neni
            } else {
                // Walks down past disabled items, stopping at 0; if index 0 is disabled as well,
                // the selection does not change.
                int newMenuSelection = MenuSelection - 1;
                while (!IsMenuButtonEnabled(newMenuSelection) && newMenuSelection > 0)
                    newMenuSelection = newMenuSelection - 1;

                if (IsMenuButtonEnabled(newMenuSelection))
                    UpdateSelection(newMenuSelection);
            }
        }
    }

    /// <summary>
    /// Moves focus to the next enabled item in list order, never past the last index and never from
    /// index 0 on the main menu.
    /// </summary>
    void ChangeFocusRight()
    {   
        if(MenuSelection == -1) {
            HighlightDefaultButton();
            return;
        }
        if(m_CurrentState == E_MenuState.E_MS_MORE && m_ShowingExtras != -1) {
            return;
        }

        // On the main menu the last entry, more games at index 9, has nothing to its right.
        if (m_CurrentState == E_MenuState.E_MS_MAIN && MenuSelection >= MenuItems[(int)E_MenuState.E_MS_MAIN].Count-1)
        {
            return;
        }
        if (m_CurrentState == E_MenuState.E_MS_MAIN && MenuSelection == 0)
        {
            // Courses nejsou.. 
            return;
        } 
        else if( m_CurrentState == E_MenuState.E_MS_BUY)
        {
            // Buy neni
            return;
        }

        // itemsCount is really the last valid index; for the extras grid it is 20, the Back
        // button.
        int itemsCount = MenuItems[(int)m_CurrentState].Count - 1;

        if (MenuSelection >= itemsCount)   // Neni to dolni cast menu
            return;

        int newMenuSelection = MenuSelection + 1;
        
        // Skips disabled items; for example on the play screen without a save, moving right from 1
        // (new game) lands on 2 (level select), and from 3 (back) nothing happens because 3 is the
        // last index checked.
        while (!IsMenuButtonEnabled(newMenuSelection) && newMenuSelection < itemsCount)
            newMenuSelection = newMenuSelection + 1;

        if (IsMenuButtonEnabled(newMenuSelection))
            UpdateSelection(newMenuSelection);
    }
    /// <summary>
    /// Up and down use grid geometry only on the base level list, the extras grid and the main
    /// menu; other screens ignore them.
    /// </summary>
    void ChangeFocusUp()  {
        if(MenuSelection == -1) {
            HighlightDefaultButton();
            return;
        }

        // Base levels form two rows of five with Back at 10: the top row (0 to 4) cannot go up,
        // Back goes to 9, and others move up five, e.g. 7 becomes 2.
        if(m_CurrentState == E_MenuState.E_MS_PLAY_LEV) {
            if(MenuSelection < 5) {
                return;
            }

            // If the target level is locked, the loop walks down to the nearest enabled index
            // above 0.
            int newMenuSelection = (MenuSelection == 10) ? MenuSelection - 1 : MenuSelection - 5;

            while (!IsMenuButtonEnabled(newMenuSelection) && newMenuSelection > 0)
                newMenuSelection = newMenuSelection - 1;

            if (IsMenuButtonEnabled(newMenuSelection))
                UpdateSelection(newMenuSelection);
        }
        else if(m_CurrentState == E_MenuState.E_MS_MORE) {
            if(m_ShowingExtras == -1) {
                if(MenuSelection < 4) {
                    return;
                }
                
                // The grid has four columns: the first row (0 to 3) cannot go up, Back (20) goes
                // to 19, and others move up four, e.g. 13 becomes 9.
                int newMenuSelection = (MenuSelection == numExtras) ? MenuSelection - 1 : MenuSelection - 4;

                while (!IsMenuButtonEnabled(newMenuSelection) && newMenuSelection > 0)
                    newMenuSelection = newMenuSelection - 1;

                if (IsMenuButtonEnabled(newMenuSelection))
                    UpdateSelection(newMenuSelection);
            }
        }
        else if(m_CurrentState == E_MenuState.E_MS_MAIN) {
            // from BTN row check the buttons below
            if(MenuSelection > 0) {
                // From any main entry except buy, up tries the buy button at index 0 first.
                int[] ids = {0};
                for(int q=0;q<ids.Length;q++) {
                    if(IsMenuButtonEnabled(ids[q])) {
                        UpdateSelection(ids[q]);
                        return;
                    }
                }
            }
            // From the lower buttons, or from buy when it is selected, up then tries login,
            // achievements and more games in that order and takes the first enabled one.
            if(MenuSelection >= 0 && MenuSelection <= 6) {
                int[] ids = {7,8,9};
                for(int q=0;q<ids.Length;q++) {
                    if(IsMenuButtonEnabled(ids[q])) {
                        UpdateSelection(ids[q]);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors ChangeFocusUp: down moves a row on the grids and between the upper social row, the
    /// buy button and play on the main menu.
    /// </summary>
    void ChangeFocusDown()  {
        if(MenuSelection == -1) {
            HighlightDefaultButton();
            return;
        }

        if(m_CurrentState == E_MenuState.E_MS_PLAY_LEV) {
            // Indices 5 to 8 are the bottom row and cannot go down; 9 goes to Back (10) and the
            // top row moves down five, e.g. 2 becomes 7. From Back, the target 15 walks down to
            // 10, so the selection stays put.
            if( MenuSelection > 4 && MenuSelection < 9) {
                return;
            }
            // A locked target walks downwards, so with only levels 0 to 5 unlocked, pressing down
            // from 3 gives 8, which walks back to 5.
            int newMenuSelection = (MenuSelection == 9) ? MenuSelection + 1 : MenuSelection + 5;

            while (!IsMenuButtonEnabled(newMenuSelection) && newMenuSelection > 0)
                newMenuSelection = newMenuSelection - 1;

            if (IsMenuButtonEnabled(newMenuSelection))
                UpdateSelection(newMenuSelection);
        }
        else if(m_CurrentState == E_MenuState.E_MS_MORE) {
            if(m_ShowingExtras == -1) {
                // With four columns, 16 to 18 are in the last row and cannot go down, 19 goes to
                // Back (20), and others move down four; from Back the target 24 walks down to 20
                // again.
                if( MenuSelection > 15 && MenuSelection < 19) {
                    return;
                }

                int newMenuSelection = (MenuSelection == 19) ? MenuSelection + 1 : MenuSelection + 4;

                while (!IsMenuButtonEnabled(newMenuSelection) && newMenuSelection > 0)
                    newMenuSelection = newMenuSelection - 1;

                if (IsMenuButtonEnabled(newMenuSelection))
                    UpdateSelection(newMenuSelection);
            }
        }
        else if(m_CurrentState == E_MenuState.E_MS_MAIN) {
            // From ADS buttons check the BTN row
            if(MenuSelection == 0)  
            {
                // From buy, down goes to play.
                int[] ids = {1};
                for(int q=0;q<ids.Length;q++) {
                    if(IsMenuButtonEnabled(ids[q])) {
                        UpdateSelection(ids[q]);
                        return;
                    }
                }
            }
            // From the upper social row, down goes to buy if it is usable, otherwise to play.
            if(MenuSelection == 7  
                || MenuSelection == 8  
                || MenuSelection == 9)  
            {
                int[] ids = {0,1};
                for(int q=0;q<ids.Length;q++) {
                    if(IsMenuButtonEnabled(ids[q])) {
                        UpdateSelection(ids[q]);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Imitates a tap by sending touch begin and end to the selected button, but only if it is
    /// enabled and visible; with no selection the press just places the default highlight.
    /// </summary>
    void PressFocusButton()
    {
        if(MenuSelection == -1) {
                HighlightDefaultButton();
                return;
        }

        GUIBase_Button btn = GetCurrentMenuItem(MenuSelection);
        if (btn && !btn.IsDisabled() && btn.Widget.IsVisible())
        {
            btn.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_BEGIN);
            btn.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_END);
        }
    }

    /// <summary>
    /// Back is pressed through the same imitated tap, using the screen's dedicated back button;
    /// screens with none, such as the main menu, ignore it.
    /// </summary>
    void PressBackButton() {
        GUIBase_Button btn = GetCurrentMenuBackButton();
        if(btn) {
            if(btn && !btn.IsDisabled() && btn.Widget.IsVisible()) {
                btn.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_BEGIN);
                btn.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_END);
            }
        }
    }

    /// <summary>
    /// While an extra is open, every index resolves to that extra's Back button; otherwise an index
    /// outside the current list returns null, which every caller checks.
    /// </summary>
    GUIBase_Button GetCurrentMenuItem(int index)
    {
        if(m_CurrentState == E_MenuState.E_MS_MORE && m_ShowingExtras != -1) {
            return m_ExtrasBackButton[m_ShowingExtras];
        }
        else {
            if(index < 0 || index >= MenuItems[(int)m_CurrentState].Count) {
                return null;
            }
            else {
                return (GUIBase_Button)MenuItems[(int)m_CurrentState][index];
            }
        }
    }


    /// <summary>
    /// Chooses which index a screen highlights first when a gamepad is in use. The extras and main
    /// branches read m_CurrentState, which is the value HighlightDefaultButton passes in.
    /// </summary>
    int MenuDefaultButton(E_MenuState menu) {
        if(menu == E_MenuState.E_MS_PLAY) {

            // With the confirmation up, the default is index 5, the No button in the play list.
            if(m_LayoutPlayConfirm.IsVisible()) {
                return 5;  // Default to no
            }

            if(Game.Instance.IsResumePossible(E_GameType.SinglePlayer, m_Dlc)) {
                return 0;
            }
            else {
                return 1;
            }
        }
        else if(menu == E_MenuState.E_MS_PLAY_LEV || menu == E_MenuState.E_MS_PLAY_LEV_DLC) {
            // If any level is unlocked, the first level is chosen, otherwise Back, whose index
            // equals the row length.
            int unlockedMission = Game.Instance.GetUnlockedMission(m_Dlc);
            if(unlockedMission > 0) {
                return 0;
            }
            else {
                return m_LevelsButtons[m_Dlc].Length;
            }
        }
        else if(m_CurrentState == E_MenuState.E_MS_MORE) {
            // An open extra returns -1, and GetCurrentMenuItem still maps that to the extra's Back
            // button for highlighting.
            if(m_ShowingExtras != -1) {
                return -1;
            }
            // Picks the first extra already found; with none found, Back at index numExtras is
            // chosen.
            for(int i=0; i< numExtras; ++i) {
                if(InteractionObjectCollectible.CollectibleFound(i + 1))
                    return i;
            }
            return numExtras;   // Last (when none has been found yet)
        }
        else if(m_CurrentState == E_MenuState.E_MS_MAIN) {
            // Screens not listed below default to index 0, which for about, help, game and
            // difficulty is their first entry.
            return 1;  // Play btn in main menu
        }
        else {
            return 0;  // Same btn for all layouts
        }
    }

    /// <summary>
    /// Finds the button PressBackButton taps. The play screen uses its stored Back, which is not
    /// the last entry because Yes and No follow it; the other listed screens rely on Back being the
    /// last entry of their list.
    /// </summary>
    GUIBase_Button GetCurrentMenuBackButton()
    {
        switch(m_CurrentState) {
            case E_MenuState.E_MS_PLAY :        return m_BackButtonPlay;
            case E_MenuState.E_MS_ABOUT:
            case E_MenuState.E_MS_HELP :
            case E_MenuState.E_MS_HELP_MOGA :
            case E_MenuState.E_MS_GAME :
            case E_MenuState.E_MS_PLAY_DIF:
            case E_MenuState.E_MS_PLAY_LEV:
            case E_MenuState.E_MS_PLAY_LEV_DLC: 
            {
                // On the difficulty screen this gives the fourth entry, its Back button.
                int maxIdx = MenuItems[(int)m_CurrentState].Count - 1;
                return (GUIBase_Button)MenuItems[(int)m_CurrentState][maxIdx];            
            }
            case E_MenuState.E_MS_MORE :        
            {
                if(m_ShowingExtras == -1) {
                    int maxIdx = MenuItems[(int)m_CurrentState].Count - 1;
                    return (GUIBase_Button)MenuItems[(int)m_CurrentState][maxIdx];    
                } else {
                    return m_ExtrasBackButton[m_ShowingExtras];    
                }
            }
            default: return null;
        }
    }

    /// <summary>
    /// Clearing the selection and skipping one input frame means the next poll highlights the new
    /// screen's default instead of acting on stale input.
    /// </summary>
    void ResetSelectionButton() {
        MenuSelection = -1;
        m_SkipInputFrames = 1;
    }

    /// <summary>
    /// Only sends the hover-begin; no hover-end is sent for an earlier highlight, because callers
    /// reach this after a reset.
    /// </summary>
    void HighlightDefaultButton() {
        MenuSelection = MenuDefaultButton(m_CurrentState);
        GUIBase_Button btn = GetCurrentMenuItem(MenuSelection);
        if(btn) {
            btn.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_MOUSEOVER_BEGIN);
        }
    }

    /// <summary>
    /// Ends the hover on the old selection before starting it on the new one, so at most one button
    /// shows as highlighted; a null lookup on either side is skipped.
    /// </summary>
    void UpdateSelection(int newSel)
    {
        GUIBase_Button btn = GetCurrentMenuItem(MenuSelection);
        if(btn){
            btn.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_MOUSEOVER_END);
        }

        btn = GetCurrentMenuItem(newSel);
        if(btn) {
            btn.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_MOUSEOVER_BEGIN);
        }

        MenuSelection = newSel;
    }

    /// <summary>
    /// Re-sends the hover to the current selection only, without changing it.
    /// </summary>
    void UpdateSelectionDelayed() {
        GUIBase_Button btn = GetCurrentMenuItem(MenuSelection);
        if(btn){
            btn.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_MOUSEOVER_BEGIN);
        }
    }

    /// <summary>
    /// Decides whether focus may land on an index in the current state; unlisted states (about,
    /// help, difficulty and the like) accept every index.
    /// </summary>
    private bool IsMenuButtonEnabled(int newSel)
    {
        if(m_CurrentState  == E_MenuState.E_MS_PLAY) {
            // While the confirmation is up, only Yes (4) and No (5) can be focused; otherwise
            // resume requires a save and indices 1 to 3 are always allowed, so 4 and 5 are
            // refused.
            if(m_LayoutPlayConfirm.IsVisible()) {
                return ( (newSel > 3) ? true : false);
            }
            // New, Load, Level, Back
            if(newSel == 0) {     // Resume
                return Game.Instance.IsResumePossible( E_GameType.SinglePlayer, m_Dlc ) == true; 
            }
            else {
                return ( (newSel <= 3) ? true : false);
            }
        } 
        else if( m_CurrentState  == E_MenuState.E_MS_PLAY_LEV || m_CurrentState  == E_MenuState.E_MS_PLAY_LEV_DLC) 
        {
            // The index equal to the row length is Back and always allowed; anything else outside
            // the row is refused, otherwise the level button's lock state decides.
            if( newSel == m_LevelsButtons[m_Dlc].Length ) { return true; }

            if(newSel < 0 || newSel > m_LevelsButtons[m_Dlc].Length) 
                return false;

            return !m_LevelsButtons[m_Dlc][newSel].IsDisabled();
        }
        else if(m_CurrentState == E_MenuState.E_MS_MORE) 
        {
            // Same rule for the extras grid: index 20 is Back, and the others follow each extra's
            // found state.
            if( newSel == m_ExtrasButtons.Length) { return true; }

            if(newSel < 0 || newSel > m_ExtrasButtons.Length) 
                return false;

            return !m_ExtrasButtons[newSel].IsDisabled();
        }
         else if(m_CurrentState == E_MenuState.E_MS_GAME) 
        {
            // The two game buttons follow their disabled flag; Back at index 2 is always allowed.
            if(newSel == 0) {
                return !m_GameOrig.IsDisabled();
            }
            else if(newSel == 1) {
                return !m_GameDlc.IsDisabled();
            }
            else {
                return true;
            }
        }
         else if(m_CurrentState == E_MenuState.E_MS_MAIN) {
            // Buy needs to be both enabled and visible, while exit, login, achievements and more
            // games are judged only by visibility, which ImmediateChangeState and UpdateExitButton
            // set.
            if(newSel == 0) {
                return (!m_BuyFullButton.IsDisabled() && m_BuyFullButton.Widget.IsVisible() == true);
            }
            else if(newSel == 6) {
                return m_ExitButton.Widget.IsVisible();
            }
            else if(newSel == 7) {
                return m_SocialLoginButton.Widget.IsVisible();
            }
            else if(newSel == 8) {
                return m_SocialAchievButton.Widget.IsVisible();
            }
            else if(newSel == 9) {
                return m_MoreGamesButton.Widget.IsVisible();
            }
            else {
                return true;
            }
        }
       
        
         
        return true;
    }

    #endregion

    /// <summary>
    /// Public route back to the main menu that other components can use.
    /// </summary>
    public void BackFromBuy() {
        ChangeState( E_MenuState.E_MS_MAIN);
    }	

    /// <summary>
    /// Leaves the buy state for the main menu. The direct ImmediateChangeState shows the main pivot
    /// even when ChangeState left an earlier pivot pending, and the always-visible pivot that
    /// entering the buy state hid is restored.
    /// </summary>
    void OnPromoClose() {
        ChangeState( E_MenuState.E_MS_MAIN );
        ImmediateChangeState();
        MFGuiManager.Instance.ShowPivot( m_PivotAlwaysVisible, true );
    }
    
          
    /// <summary>
    /// Asks the achievements service each time instead of caching, so the main menu's social
    /// buttons follow the current login.
    /// </summary>
    bool IsSocialLogged {
        get {
            return Achievements.IsUserLogged();
        }        
    }

    /// <summary>
    /// Always true, so the social layout is always shown with the main menu.
    /// </summary>
    bool ShowSocial {
        get {
            return true;
        }
    }

    /// <summary>
    /// Follows the ad wrapper's readiness; the event wired in Awake rebuilds the screen when this
    /// changes.
    /// </summary>
    bool ShowMoreGames {
        get {
            return CBWrapper.CanShowMoreApps;
        }
    }
    
    /// <summary>
    /// Rebuilds the locally stored achievement list from scratch and submits it to the service only
    /// when a user is signed in.
    /// </summary>
    void LoadAchievements() {
        Game.Instance.ClearLocallyCompletedAchievements();
        Game.Instance.LoadLocallyCompletedAchievements();
        if(Achievements.IsUserLogged()) {
            Game.Instance.SendLocallyCompletedAchievements();
        }
    }
}
