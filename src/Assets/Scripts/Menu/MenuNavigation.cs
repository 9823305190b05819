/*
 * Draws the main menu with immediate-mode GUI on every GUI event: logo, version line, three tab
 * buttons for the robot, table and start-point pages, a start button, an optional back-to-login
 * button, and toggles for a badge window and a settings window. The tabs share three page flags,
 * and each tab click sets one flag and enables the matching ChooseRobot, ChooseGameMode or
 * ChooseStartingPoint component while disabling the other two. Only the robot page also turns on
 * the preview robot and camera found in Awake, so Awake must run before the first OnGUI. While the
 * settings window is open, OnGUI switches GUI.enabled off for the controls drawn after that point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuNavigation : MonoBehaviour
{
    /// <summary>
    /// When true, OnGUI shows a back button that replaces the session and loads scene index 0.
    /// </summary>
    public bool hasLogin;
    public Texture2D gameLogo;

    public Rect logoRect;
    private GUIStyle logoStyle;

    public Rect rightsRect = new Rect(52, 550, 480, 600);
    public GUIStyle rightsStyle;

    public GUIStyle backgroundStyle;

    public GUIStyle chooseRobotButton;
    public GUIStyle chooseRobotButtonActive;
    public Rect chooseRobotButtonRect;

    public GUIStyle chooseGameModeButton;
    public GUIStyle chooseGameModeButtonActive;
    public Rect chooseGameModeButtonRect;

    public GUIStyle chooseStartPointButton;
    public GUIStyle chooseStartPointButtonActive;
    public Rect chooseStartPointButtonRect;

    public GUIStyle startButton;
    public Rect chooseStartButtonRect;

    public GUIStyle backButton;
    public Rect backButtonRect;

    public GUIStyle settingsButton;
    public Rect settingsButtonRect;

    public GUIStyle badgeButton;
    public Rect badgeButtonRect;

    public Rect achievementRect;
    public GUIStyle achievementBackgroundStyle;

    public Rect SettingsWindowAreaRect;
    public GUIStyle settingsTitle;
    public GUIStyle lblStyle4Options;
    public GUIStyle checkboxStyle4Options;
    public GUIStyle BtnStyle4, BtnStyle5;
    public GUIStyle closeButton;
    public GUIStyle settingRoll;
    public Rect settingContentRect;
    public Rect closeButton2Rect;
    /// <summary>
    /// Whether the quality drop-down is expanded; Awake collapses it and the toggle in
    /// drawSettingsWindow flips it.
    /// </summary>
    private bool showQualitySettings;

    /// <summary>
    /// Indexed by Options.graphicsQualityLevel, so that level has to stay in 0 to 2 for the toggle
    /// label lookup.
    /// </summary>
    private static readonly string[] qualityNames = new[] { "LOW (FASTER)", "MEDIUM", "HIGH (SLOWER)" };

    /// <summary>
    /// Set by the settings button and cleared by either close button in drawSettingsWindow; while
    /// set, OnGUI disables the main menu controls.
    /// </summary>
    private bool bDrawSettingsWindow;

    /// <summary>
    /// Static, so the open or closed state is shared by every instance and is not reset when this
    /// component is created again.
    /// </summary>
    public static bool bDrawAchievementWindow = false;

    public Rect AchievementsWindowRect;
    public Rect AchievementsWindowAreaRect;
    public GUIStyle AchievementwindowStyle;
    public GUIStyle BadgeStyle;
    public GUIStyle DiamondStyle;
    /// <summary>
    /// Pixel gap added between badge rows, never before the first row.
    /// </summary>
    public int linespace;
    public Rect closeButtonRect;
    public Rect PDFButtonRect;
    public GUIStyle PDFButtonStyle;
    public GUIStyle fullNameTextStyle;
    public float lineSpaceForName = 10;
    private string fullName;
    /// <summary>
    /// Passed achievements only; refreshed when the badge button is pressed, not every frame.
    /// </summary>
    List<Achievement> _AchievementsToShow = new List<Achievement>();

    /// <summary>
    /// Keeps the session's order, dropping every achievement whose passed flag is false.
    /// </summary>
    private void LoadAchievements()
    {
        _AchievementsToShow = Session.current.GetAchievements().Where(ach => ach.passed).ToList();
    }

    /// <summary>
    /// Lays passed badges out in rows of five, with a diamond label between neighbours in the same
    /// row.
    /// </summary>
    public void drawAchievmentWindow()
    {
        GUI.enabled = true;
        GUILayout.BeginArea(AchievementsWindowAreaRect, AchievementwindowStyle);
        fullName = Session.current.GetUserFullName();
        if (fullName == string.Empty)
            fullName = "Guest";
        GUILayout.Label(fullName + "'s Badges: ", fullNameTextStyle);

        // GUI.Button inside an area uses coordinates relative to that area, so PDFButtonRect is
        // measured from AchievementsWindowAreaRect; the click needs a PDFGeneration component on
        // this object.
        if (GUI.Button(PDFButtonRect, "Create PDF", PDFButtonStyle))
        {
            GetComponent<PDFGeneration>().GeneratePDF();
        }

        GUILayout.Space(lineSpaceForName);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        // This first horizontal group is closed straight away when i is 0, so with an empty list
        // it stays as one empty row closed by the final EndHorizontal.
        GUILayout.BeginHorizontal();
        // numb counts rows opened so far. Trace for 7 badges: i=0 opens row one and numb becomes
        // 1; at i=4 the check i+1 != 5 fails, so no diamond ends the row; i=5 opens row two after
        // linespace and numb becomes 2; at i=6 there is no next badge, so no diamond.
        int numb = 0;
        for (int i = 0; i < _AchievementsToShow.Count; i++)
        {
            if (i == 5 * numb)
            {
                GUILayout.EndHorizontal();
                if (i != 0)
                    GUILayout.Space(linespace);
                GUILayout.BeginHorizontal();
            }
            // Copy of BadgeStyle per badge so setting one icon does not change the shared style;
            // this allocates a style per badge each time the window is drawn.
            GUIStyle newStyle = new GUIStyle(BadgeStyle);
            newStyle.normal.background = _AchievementsToShow[i].icon.GetImage();
            string name = _AchievementsToShow[i].name.Trim();
            GUILayout.Label(name, newStyle);
            if (i + 1 < _AchievementsToShow.Count && i + 1 != 5 * numb)
                GUILayout.Label(string.Empty, DiamondStyle);
            if (i == 5 * numb)
                numb++;
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Starts on the robot page in the same state the robot tab click sets.
    /// </summary>
    private void Awake()
    {
        Application.targetFrameRate = 60;

        // Only an unset platform is replaced with WinPlayer; any other platform is left for Update
        // to reject.
        if (PlatformInfo.current.id == TPlatformType.Null)
	        PlatformInfo.current = PlatformInfo.Find(TPlatformType.WinPlayer);

        bRobotPageActive = true;
        GetComponent<ChooseRobot>().enabled = true;
        GetComponent<ChooseStartingPoint>().enabled = false;
        GetComponent<ChooseGameMode>().enabled = false;
        // The scene needs objects named exactly Robot Preview and Preview Camera; the tab handlers
        // in OnGUI reuse these references.
        RobotPreviewObject = GameObject.Find("Robot Preview");
        RobotPreviewObject.GetComponent<RobotPreview>().enabled = true;
        PreviewCameraObject = GameObject.Find("Preview Camera");
        PreviewCameraObject.GetComponent<Camera>().enabled = true;

        showQualitySettings = false;

        logoStyle = new GUIStyle();
        logoStyle.normal.background = gameLogo;
    }

    private bool bRobotPageActive;
    private bool bGameModePageActive;
    private bool bStartPointPageActive;

    public GUIStyle topRightTitleStyle;
    public GUIStyle whiteLabelTextStyle;

    public Texture2D RVWBanner;

    private string topRightTitle = string.Empty;
    private string startingPointLabel = string.Empty;

    private GameObject RobotPreviewObject;
    private GameObject PreviewCameraObject;

    private void Update()
    {
	    // Checked every frame, so a non-WinPlayer platform logs an error and asks the application
	    // to quit.
	    if (PlatformInfo.current.id != TPlatformType.WinPlayer)
	    {
		    Debug.LogError("Wrong platform");
		    Application.Quit();
	    }
    }

    /// <summary>
    /// Turns GUI back on first, since OnGUI disabled it for the menu while this window is open. Two
    /// buttons close the window: the close button and a second one placed over settingsButtonRect.
    /// </summary>
    public void drawSettingsWindow()
    {
        GUI.enabled = true;
        GUILayout.BeginArea(SettingsWindowAreaRect, AchievementwindowStyle);

        GUILayout.BeginVertical();
        GUILayout.Label("SETTINGS:", settingsTitle);

        // Nested area, so settingContentRect is relative to SettingsWindowAreaRect.
        GUILayout.BeginArea(settingContentRect);

        GUILayout.BeginHorizontal();
        GUILayout.Label("GRAPHICS QUALITY: ", lblStyle4Options);
        GUILayout.BeginVertical();

        // The assignment stores the toggle's new state, and the one-column grid under it is drawn
        // only while the toggle is on, writing the chosen index straight into
        // Options.graphicsQualityLevel.
        if (showQualitySettings = GUILayout.Toggle(showQualitySettings,
            qualityNames[Options.graphicsQualityLevel], BtnStyle4))
        {
            Options.graphicsQualityLevel = GUILayout.SelectionGrid(Options.graphicsQualityLevel,
                qualityNames, 1, BtnStyle5);
        }

        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUILayout.BeginArea(closeButton2Rect);
        if (GUILayout.Button(new GUIContent(string.Empty, string.Empty), closeButton))
        {
            bDrawSettingsWindow = false;
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(settingsButtonRect);
        if (GUILayout.Button(GUIContent.none, settingRoll))
        {
            bDrawSettingsWindow = false;
        }
        GUILayout.EndArea();
    }

    private void OnGUI()
    {
        GUILayout.BeginArea(logoRect, logoStyle);
        GUILayout.EndArea();

        GUILayout.BeginArea(rightsRect, rightsStyle);
        GUILayout.Label("Version " + ProductInfo.current.version + " " + ProductInfo.current.copyright);
        GUILayout.EndArea();

        // Applies to every control drawn after this point until something sets GUI.enabled again.
        if (bDrawSettingsWindow)
            GUI.enabled = false;
        else
            GUI.enabled = true;

        // Fixed 800 by 600 backdrop; everything up to its matching EndArea, including the badge
        // window, is placed relative to it.
        GUILayout.BeginArea(new Rect(0, 0, 800, 600), backgroundStyle);

        if (bRobotPageActive) topRightTitle = "CHOOSE ROBOT";
        else if (bGameModePageActive) topRightTitle = "CHOOSE TABLE";
        else if (bStartPointPageActive) topRightTitle = "CHOOSE START POINT";
        else topRightTitle = string.Empty;
        GUI.Label(new Rect(485, 5, 300, 200), topRightTitle, topRightTitleStyle);

        GUILayout.BeginArea(chooseRobotButtonRect);
        // When its page is inactive the tab draws a clickable button in the normal style; when
        // active it draws a button in the active style whose click does nothing. The same pattern
        // repeats for the other two tabs.
        if (!bRobotPageActive && GUILayout.Button(GUIContent.none, chooseRobotButton))
        {
            bRobotPageActive = true;
            bGameModePageActive = false;
            bStartPointPageActive = false;

            GetComponent<ChooseRobot>().enabled = true;
            GetComponent<ChooseStartingPoint>().enabled = false;
            GetComponent<ChooseGameMode>().enabled = false;
            RobotPreviewObject.GetComponent<RobotPreview>().enabled = true;
            PreviewCameraObject.GetComponent<Camera>().enabled = true;
        }
        else if (bRobotPageActive && GUILayout.Button(GUIContent.none, chooseRobotButtonActive))
        { }
        // Drawn over the tab button to show the current robot name in upper case.
        GUI.Label(new Rect(0, 0, 197, 44), RobotInfo.current.name.ToUpper(), whiteLabelTextStyle);
        GUILayout.EndArea();

        GUILayout.BeginArea(chooseGameModeButtonRect);
        if (!bGameModePageActive && GUILayout.Button(new GUIContent(string.Empty, string.Empty), chooseGameModeButton))
        {
            bRobotPageActive = false;
            bGameModePageActive = true;
            bStartPointPageActive = false;

            GetComponent<ChooseRobot>().enabled = false;
            GetComponent<ChooseStartingPoint>().enabled = false;
            GetComponent<ChooseGameMode>().enabled = true;
            RobotPreviewObject.GetComponent<RobotPreview>().enabled = false;
            PreviewCameraObject.GetComponent<Camera>().enabled = false;
        }
        else if (bGameModePageActive && GUILayout.Button(new GUIContent(string.Empty, string.Empty), chooseGameModeButtonActive))
        { }
        GUI.Label(new Rect(0, 0, 197, 44), LevelInfo.current.name, whiteLabelTextStyle);
        GUILayout.EndArea();

	    // With no starting point chosen the tab shows O ZONE instead of reading desc.
	    if (LevelInfo.currentStartingPoint == null)
		    startingPointLabel = "O ZONE";
	    else startingPointLabel = LevelInfo.currentStartingPoint.desc;
        GUILayout.BeginArea(chooseStartPointButtonRect);
        if (!bStartPointPageActive && GUILayout.Button(new GUIContent(string.Empty, string.Empty), chooseStartPointButton))
        {
            bRobotPageActive = false;
            bGameModePageActive = false;
            bStartPointPageActive = true;

            GetComponent<ChooseRobot>().enabled = false;
            GetComponent<ChooseStartingPoint>().enabled = true;
            GetComponent<ChooseGameMode>().enabled = false;
            RobotPreviewObject.GetComponent<RobotPreview>().enabled = false;
            PreviewCameraObject.GetComponent<Camera>().enabled = false;
        }
        else if (bStartPointPageActive && GUILayout.Button(new GUIContent(string.Empty, string.Empty), chooseStartPointButtonActive))
        { }
        GUI.Label(new Rect(0, 0, 197, 44), startingPointLabel, whiteLabelTextStyle);
        GUILayout.EndArea();

        GUILayout.BeginArea(chooseStartButtonRect);
        if (GUILayout.Button(new GUIContent(string.Empty, string.Empty), startButton))
        {
            // Loads the current level's scene; no page has to be visited first.
            LevelInfo.current.scene.Load();
        }
        GUILayout.EndArea();

        if (hasLogin)
        {
            GUILayout.BeginArea(backButtonRect);
            if (GUILayout.Button(new GUIContent(string.Empty, string.Empty), backButton))
            {
                // Replaces the session with a NullSession before loading the first scene in the
                // build.
                Session.current = new NullSession();
                Application.LoadLevel(0);//login
            }
            GUILayout.EndArea();
        }
        GUILayout.BeginArea(badgeButtonRect);
        if (GUILayout.Button(new GUIContent(string.Empty, string.Empty), badgeButton))
        {
            // Reloads the list on every press, including the press that closes the window.
            LoadAchievements();
            bDrawAchievementWindow = !bDrawAchievementWindow;
        }
        GUILayout.EndArea();

        // drawAchievmentWindow sets GUI.enabled to true, and that stays in effect for the controls
        // drawn after it in this pass.
        if (bDrawAchievementWindow)
        {
            drawAchievmentWindow();
        }
        GUILayout.EndArea();

        // Placed after the background area closes, so settingsButtonRect is relative to the
        // screen.
        GUILayout.BeginArea(settingsButtonRect);
        if (GUILayout.Button(GUIContent.none, settingsButton))
        {
            bDrawSettingsWindow = true;
        }
        GUILayout.EndArea();

        // Drawn last so the settings window lies over the rest of the menu.
        if (bDrawSettingsWindow)
        {
            drawSettingsWindow();
        }

    }

}
