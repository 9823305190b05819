using System.IO;
using System.Linq;
using System.Reflection;
using UglyToad.PdfPig;
using UnityEngine;
using Xunit;

public class FrontEndTests
{
    // The game's statics as a new run has them, signed in as session; a bare robot prefab.
    static void NewRun(Session session)
    {
        Session.current = session;
        RobotInfo.current = null;
        LevelInfo.current = null;
        LevelInfo.currentStartingPoint = null;
        PlatformInfo.current = PlatformInfo.Find(TPlatformType.WinPlayer);
        MenuNavigation.bDrawAchievementWindow = false;
        // The chained assignment stores the same GameObject under both paths. The ResourceTable
        // setter then marks it and its children as an asset and removes them from the scene, so
        // the bare robot is never in the scene itself.
        Host.Resources["Robots/Fantasticbot"] = Host.Resources["Robots/Scissorbot"] = new GameObject("robot", typeof(RobotControl));
    }

    /// <summary>
    /// frames defaults to 1; callers pass 2 where their next check needs a second frame.
    /// </summary>
    static void Click(string name, int frames = 1)
    {
        Host.Click(name);
        Host.Frame(frames);
    }

    static void SignIn(string button, string username, string password)
    {
        Host.Type("textUsername", username);
        Host.Type("textPassword", password);
        Click(button);
    }

    // Types into the open sign-in form and presses Enter, then lets it go.
    static void Enter(string username, string password)
    {
        Host.Type("textUsername", username);
        Host.Type("textPassword", password);
        Host.Press("Return");
        Host.Frame(2);
    }

    static void NewUser(string username, string password)
    {
        // The new-user form also needs a first name, last name and section. With an empty
        // password, the test expects the "fill out all information fields" message instead of an
        // account.
        Host.Type("textFirstname", "Ann");
        Host.Type("textLastname", "Lee");
        Host.Type("textSection", "7A");
        SignIn("buttonNewUser", username, password);
    }

    [Fact]
    public void SignInMakesLocalAccountsSignsInAsGuestOrToCs2nAndRemembersTheUser()
    {
        Host.Reset();
        NewRun(new NullSession());
        Program.Art(new GameObject("Login").AddComponent<LoginGUI>());
        Host.Frame();
        Assert.Contains("backgroundCS2N", Host.Drawn);

        Click("tabLocal");
        Click("buttonCreateLocal");
        // The empty-password attempt creates no account, which is why the same username is
        // accepted by the next call.
        NewUser("ann", string.Empty);
        Assert.Contains("Please fill out all information fields", Host.Drawn);
        NewUser("ann", "pw");
        Assert.IsType<LocalSession>(Session.current);
        Assert.True(Session.current.IsOnline());
        Assert.Equal("Ann Lee", Session.current.GetUserFullName());

        // Signed out, the window opens again on the tab last used.
        Session.current = new NullSession();
        // After the session is replaced by a NullSession, this one frame is all the test gives the
        // window to open again before clicking in it.
        Host.Frame();
        Click("buttonCreateLocal");
        // "ann" was created at the earlier NewUser call, so a second account with that name is
        // refused.
        NewUser("ann", "other");
        Assert.Contains("That username is already taken. Please choose a different one", Host.Drawn);

        Click("tabLocal");
        // With a wrong password, the current session stays a NullSession, as the assert below
        // checks.
        SignIn("buttonSigninLocal", "ann", "other");
        Assert.Contains("Your username or password are incorrect", Host.Drawn);
        Assert.IsType<NullSession>(Session.current);
        Click("toggle"); // remember me
        // This sign-in is sent with the Return key instead of a button click.
        Enter("ann", "pw");
        Assert.Equal("Ann Lee", Session.current.GetUserFullName());

        Session.current = new NullSession();
        Host.Frame();
        Assert.Contains("ann", Host.Drawn); // the remembered name is filled in
        Click("buttonSigninGuest");
        Assert.IsType<GuestSession>(Session.current);

        Session.current = new NullSession();
        Host.Frame();
        // After the CS2N tab click, two frames run before its form is filled and submitted.
        Click("tabCS2N", 2);
        Enter("bob", "pw");
        Assert.IsType<CS2N>(Session.current);
        Assert.True(Session.current.IsOnline());
    }

    [Fact]
    public void SplashShowsTheVersionStartsTheMenuAndTakesASignedInUserThereByItself()
    {
        Host.Reset();
        NewRun(new NullSession());
        // The splash's private static flag is reset through reflection. Without this, a value left
        // by an earlier test in the same process would still be in place when this test expects
        // the splash to move a signed-in user to the menu by itself.
        typeof(Splash).GetField("bAutoKickedIntoMenuAlready", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Menu is an empty level. It exists only so that loadedLevelName can show the splash
        // moving on.
        Host.AddLevel("Login", () => Program.Art(new GameObject("Splash").AddComponent<Splash>()));
        Host.AddLevel("Menu", () => { });
        Application.LoadLevel("Login");
        Host.Frame();
        Assert.Contains("VERSION: " + ProductInfo.current.version, Host.Drawn);
        // With a NullSession, the splash stays on Login until its start button is clicked.
        Assert.Equal("Login", Application.loadedLevelName);
        Click("startButtonStyle");
        Assert.Equal("Menu", Application.loadedLevelName);

        // On CS2N it finds no newer version than this one.
        var cs2n = new CS2N();
        // The callback is empty. The test relies on Login having finished by the next line, where
        // the session becomes current.
        cs2n.Login("bob", "pw", result => { });
        Session.current = cs2n;
        Application.LoadLevel("Login");
        Host.Frame();
        Assert.DoesNotContain("DOWNLOAD NOW", Host.Drawn);
        Assert.Equal("Menu", Application.loadedLevelName);

        // Back on the splash, it offers a newer version that CS2N has published.
        CS2N.downloads.Add(new CS2N.Download { version = new System.Version(4, 1, 0), url = "http://www.cs2n.org/downloads/rvw-4.1.0" });
        Application.LoadLevel("Login");
        Host.Frame(2);
        Assert.Contains("NEW VERSION: 4.1.0 AVAILABLE!", Host.Drawn);
        Click("DOWNLOAD NOW");
        Assert.Equal(new[] { "http://www.cs2n.org/downloads/rvw-4.1.0" }, Host.OpenedUrls);
        // This assumes the list held one entry before the Add, so index 1 is the added download.
        // Removing it leaves the shared static list as later tests expect.
        CS2N.downloads.RemoveAt(1);
    }

    [Fact]
    public void MenuChoosesRobotTableAndStartPointSetsQualityStartsTheLevelAndGoesBack()
    {
        Host.Reset();
        NewRun(new GuestSession());
        // Starting at level 2 means that choosing LOW must show up as 0 both in QualitySettings
        // and in the UnityGraphicsQuality player pref.
        QualitySettings.SetQualityLevel(2);
        Host.AddLevel("Login", () => { });
        Host.AddLevel("Menu", Program.Menu);
        Host.AddLevel("NothinButNet", () => { });
        Application.LoadLevel("Menu");
        Host.Frame();
        Assert.Contains("CHOOSE ROBOT", Host.Drawn);
        // Choosing a robot sets RobotInfo.current, and the next frames draw its name in capitals.
        Click("VEX Scissorbot", 2);
        Assert.Equal("VEX Scissorbot", RobotInfo.current.name);
        Assert.Contains("VEX SCISSORBOT", Host.Drawn);

        Click("chooseGameModeButton", 2);
        Assert.Contains("PROGRAMMING SKILLS", Host.Drawn);
        Click("ROBOT SKILLS");
        Assert.Equal("ROBOT SKILLS", LevelInfo.current.name);

        Click("chooseStartPointButton", 2);
        Assert.Contains("O ZONE", Host.Drawn);
        Click("BLUE 2", 2);
        Assert.Equal("bluepoint2", LevelInfo.currentStartingPoint.name);
        // After a start point is chosen, the start-point list is expected to close, so its "O
        // ZONE" entry is no longer drawn.
        Assert.DoesNotContain("O ZONE", Host.Drawn);

        Click("settingsButton");
        Click("BtnStyle4");
        Click("LOW (FASTER)");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(0, PlayerPrefs.GetInt("UnityGraphicsQuality", -1));
        Click("closeButton");

        Click("startButton");
        Assert.Equal("NothinButNet", Application.loadedLevelName);
        Application.LoadLevel("Menu");
        Host.Frame();
        // Back is expected to load level index 0 (Login, the first level added) and to sign the
        // user out to a NullSession.
        Click("backButton");
        Assert.Equal(0, Application.loadedLevel);
        Assert.IsType<NullSession>(Session.current);
    }

    [Fact]
    public void BadgesWindowShowsTheKeptPassedBadgesAndCreatePdfWritesThem()
    {
        Host.Reset();
        var earlier = new LocalSession();
        NewRun(earlier);
        earlier.NewUser("ann", "pw", "7A", "Ann", "Lee");
        earlier.Login("ann", "pw", result => { });
        int raised = 0;
        earlier.AchievementEarned += ach => raised++;
        earlier.EarnAchievement("RVW-NBN-1-COMP-1");
        earlier.EarnAchievement("RVW-NBN-1-COMP-1");
        earlier.EarnAchievement("RVW-NBN-2-RSKL-1");
        // EarnAchievement is called three times but raises the event twice: the repeated badge
        // raises nothing the second time.
        Assert.Equal(2, raised);

        // Signing in again finds the badges kept with the account.
        Session.current = new LocalSession();
        Session.current.Login("ann", "pw", result => { });
        Host.AddLevel("Menu", Program.Menu);
        Application.LoadLevel("Menu");
        Click("badgeButton");
        Assert.Contains("Ann Lee's Badges: ", Host.Drawn);
        Assert.Contains("First Match", Host.Drawn);
        Assert.Contains("Skilled Driver", Host.Drawn);
        // This badge was never earned, so it must not be listed.
        Assert.DoesNotContain("First Goal", Host.Drawn);

        Click("Create PDF");
        string path = Path.Combine(Host.DataPath, "Badges.pdf");
        Assert.Equal("file://" + path, Host.OpenedUrls.Single());
        // PdfPig reads the text of the first page back, checking that the earned badge's
        // description is in it and the unearned badge is not.
        using (var pdf = PdfDocument.Open(path))
        {
            string text = pdf.GetPage(1).Text;
            Assert.Contains("Ann Lee's Badges", text);
            Assert.Contains("Scored 50 points in ROBOT SKILLS.", text);
            Assert.DoesNotContain("First Goal", text);
        }
    }

    [Fact]
    public void BadgeNotifierShowsMotivationAndProgressBadgesAndPlaysMasteryBeforeTheMenu()
    {
        Host.Reset();
        NewRun(new GuestSession());
        // Each achievement's icon path gets a 1×1 texture named after that path, so drawn icons
        // show up in Host.Drawn by path.
        foreach (var badge in ProductInfo.current.achievements)
            Host.Resources[badge.icon] = new Texture2D(1, 1) { name = badge.icon };
        // At 0.02 s a frame, the 0.1 s movie takes 5 frames. Host.Frame(5) at the end runs exactly
        // that many before the Menu check.
        Host.Resources["Badges/mastery"] = new MovieTexture { name = "mastery movie", duration = 0.1f };
        SmallMainGUI gui = null;
        // The Match level is rebuilt on each load. gui is captured so the test can check that it
        // is disabled while the mastery movie plays.
        Host.AddLevel("Match", () =>
        {
            new GameObject("Camera", typeof(Camera), typeof(AudioSource));
            var match = new GameObject("Challenge", typeof(BadgeNotifier), typeof(SwitchCamera));
            gui = match.AddComponent<SmallMainGUI>();
        });
        Host.AddLevel("Menu", () => { });
        Application.LoadLevel("Match");
        Host.Frame();

        Session.current.EarnAchievement("RVW-NBN-1-COMP-1");
        Host.Frame();
        Assert.Contains("Badges/comp1", Host.Drawn);
        // Earning the first-tier badge draws only its own icon; the second-tier icon is not drawn
        // yet.
        Assert.DoesNotContain("Badges/comp2", Host.Drawn);
        Assert.Contains("First Match", Host.Drawn);

        Session.current.EarnAchievement("RVW-NBN-2-COMP-1");
        Host.Frame();
        Assert.Contains("Competitor", Host.Drawn);
        Click("continueButtonStyle", 2);
        // After continue is clicked, the progress badge's text is no longer drawn.
        Assert.DoesNotContain("Competitor", Host.Drawn);
        Session.current.EarnAchievement("RVW-NBN-2-RSKL-1");
        Click("exitButtonStyle");
        Assert.Equal("Menu", Application.loadedLevelName);

        Application.LoadLevel("Match");
        Host.Frame();
        Session.current.EarnAchievement("RVW-NBN-3-COMP-1");
        Host.Frame();
        Assert.Contains("mastery movie", Host.Drawn);
        // While the mastery movie is drawn, the match GUI is expected to be turned off.
        Assert.False(gui.enabled);
        Host.Frame(5);
        Assert.Equal("Menu", Application.loadedLevelName);
    }
}
