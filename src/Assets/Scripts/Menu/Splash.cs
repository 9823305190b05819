/*
 * Draws an 800x600 splash screen with immediate-mode GUI on every OnGUI pass and quits on any
 * platform other than WinPlayer. For a CS2N session that is online, it asks once for the version
 * list and shows a download button when the first listed version is newer than the running one.
 * The start button loads the menu level. An online session is also moved to the menu
 * automatically, but only the first time per process, because that flag is static. The
 * version-check flags are instance fields reset in Awake, so each new splash instance checks
 * again.
 */
using System;
using UnityEngine;

public class Splash : MonoBehaviour
{
	public GUIStyle backgroundStyle;
    public GUIStyle startButtonStyle;
	public GUIStyle descriptionTextStyle;
	public GUIStyle versionTextStyle;
    public GUIStyle updateTextStyle;
    public GUIStyle updateButtonStyle;

	public Texture2D RVWBanner;
	public Texture2D gameNameBanner;
    public Texture2D splashImage;

    public Rect rightsRect;

    private string downloadURL = string.Empty;
    private string updateVersion = string.Empty;

	void Awake ()
	{
		// With no platform set, WinPlayer is assumed so that the check in Update does not quit.
		if (PlatformInfo.current.id == TPlatformType.Null)
			PlatformInfo.current = PlatformInfo.Find(TPlatformType.WinPlayer);
        bShowUpdateButton = false;
        bVersionCheckAlreadyRun = false;
	}
		
	void Update()
	{
		// Any other platform logs an error and quits.
		if (PlatformInfo.current.id != TPlatformType.WinPlayer)
		{
			Debug.LogError("Wrong platform");
			Application.Quit();
		}
	}


    /// <summary>
    /// Static, so a user who later returns to the splash is not sent on to the menu again.
    /// </summary>
    private static bool bAutoKickedIntoMenuAlready = false;
    bool bShowUpdateButton;
    bool bVersionCheckAlreadyRun;
	void OnGUI()
	{
        // check version and also prompt to download newer version
        if (Session.current is CS2N && bVersionCheckAlreadyRun == false)
        {
            if (Session.current.IsOnline())
            {
                // Set before the asynchronous request so that later OnGUI passes don't send
                // duplicate requests while the reply is pending.
                bVersionCheckAlreadyRun = true;
                ((CS2N) Session.current).ListVersions(downloads =>
                    {
                        // The first entry is treated as the version to offer. Its string is stored
                        // even when it is not newer, but the button appears only when CompareTo
                        // reports it greater than the running version.
                        updateVersion = downloads[0].version.ToString();
                        if (downloads[0].version.CompareTo(ProductInfo.current.version) > 0)
                        {
                            // prompt user for download of latest bits
                            ((CS2N) Session.current).GetDownloadUrl(downloads[0], url =>
                                {
                                    downloadURL = url;
                                    // Set only after the URL arrives, so the button never shows
                                    // before the URL it opens is known.
                                    bShowUpdateButton = true;
                            });
                        }
                    });
            }
        }

		// Every GUILayout call up to the matching EndArea after the version label is placed inside
		// this fixed 800x600 area.
		GUILayout.BeginArea(new Rect(0, 0, 800, 600), backgroundStyle);

        // show "New version is here" button if need be
        if (bShowUpdateButton)
        {
            // A nested area at the top left; each Begin here is closed by its End within the same
            // pass.
            GUILayout.BeginArea(new Rect(10, 10, 300, 200));
            GUILayout.BeginVertical();

            GUILayout.Label("NEW VERSION: " + updateVersion + " AVAILABLE!", updateTextStyle);

            if (GUILayout.Button(new GUIContent("DOWNLOAD NOW", string.Empty), updateButtonStyle))
            {
                // If the callback supplied an empty URL, a fixed download page is opened instead.
                if (downloadURL == string.Empty) downloadURL = "http://downloads.example/activities/robot-virtual-worlds";
                Application.OpenURL(downloadURL);
            }

            GUILayout.EndVertical();
            GUILayout.EndArea();

        }

        // These absolute labels are drawn after the layout content, so the full-size splash image
        // paints over what came before it.
        GUI.Label(new Rect(10, 10, 296, 291), RVWBanner, GUIStyle.none);
		GUI.Label(new Rect(0, 0, 800, 600), splashImage, GUIStyle.none);

		// The game-name banner is shown only while offline.
		if (!Session.current.IsOnline())
        {
            GUI.Label(new Rect(10, 212, 380, 385), gameNameBanner);
        }
		
		GUILayout.Label("VERSION: " + ProductInfo.current.version, versionTextStyle);
		GUILayout.EndArea();
		
		if (GUI.Button(new Rect(300, 350, 200, 35), GUIContent.none, startButtonStyle))
		{
			Application.LoadLevel(ProductInfo.current.menuLevel);
		}
        else
        {
            // When the button was not clicked but the session is online, the first such pass loads
            // the menu without user input.
            if (Session.current.IsOnline())
            {
                if (!bAutoKickedIntoMenuAlready)
                {
                    // login pre-validated user into menu
                    bAutoKickedIntoMenuAlready = true;
                    Application.LoadLevel(ProductInfo.current.menuLevel);
                }
            }
        }
		
		// rightsRect is set on the component, not computed here.
		GUILayout.BeginArea(rightsRect);
        GUILayout.Label("© Sample Studio, Inc." +"All Rights Reserved." +"This product or portions thereof is manufactured under license from Example University.");
        GUILayout.EndArea();

	}
}
