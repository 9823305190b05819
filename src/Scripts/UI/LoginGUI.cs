/*
 * Draws the modal login screen with IMGUI and replaces Session.current with a CS2N, local or guest
 * session. OnGUI reopens the screen through doLogin whenever no window is open and the session is
 * offline. doLogin picks a tab, loads remembered credentials and installs a NullSession. Each
 * frame, the active window's function draws fields bound to the shared username and password
 * strings. Sign-in calls Login with a callback that either closes the window and saves the tab, or
 * puts back a NullSession and sets a message. Remembered credentials and preferences persist in
 * PlayerPrefs.
 */
#pragma warning disable 168

using UnityEngine;
using System;
using System.Text;

public class LoginGUI : MonoBehaviour {
	
	public GUISkin skinCS2N;
	public GUISkin skinLocal;
	
	public Texture tabCS2N, tabLocal;
	
	public Texture buttonSigninCS2N = null, buttonSigninLocal, buttonSigninGuest, buttonCreateCS2N,
		buttonCreateLocal, buttonNewUser = null;
	public Texture backgroundCS2N, backgroundCS2NDisabled, backgroundLocal, backgroundLocalDisabled,
		backgroundNewUser;
	
	public GUIStyle messageStyle;
	
	public float moveUp;
	
	/// <summary>
	/// pressedEnter is true only for the KeyDown that starts a Return press; enterDown remembers
	/// that the key is still held.
	/// </summary>
	private bool pressedEnter = false, enterDown = false;
	
	string username = string.Empty;
	string password = string.Empty;
	string firstName = string.Empty;
	string lastName = string.Empty;
	string section = string.Empty;
	
	string cs2n_message = string.Empty;
	string local_message = string.Empty;
	
	/// <summary>
	/// Setting this enables or disables the component, so OnGUI stops running when it is off, and
	/// persists the choice; reading it gives true when nothing is stored.
	/// </summary>
	public bool enableLoginPrompt {
		get { return PlayerPrefs.GetInt("EnableLogin", 1) != 0; }
		set {
			enabled = value;
			PlayerPrefs.SetInt("EnableLogin", value ? 1 : 0);
		}
	}

	public GUIStyle copyrightText;
	public Rect copyRightRect;

	
	void Start()
	{
		Application.targetFrameRate = 60;
		
		// With the prompt off, OnGUI never runs, so no login screen appears until doLogin
		// re-enables the component.
		enabled = enableLoginPrompt;
		
		// Ensure that we'll show accurate time towards the next achievement
		// even if the player doesn't log in.  Since the game normally sends
		// data when exiting, we'll need to at least prompt to create a guest
		// session and turn off the login prompt.
		if (!enableLoginPrompt && Session.current is NullSession)
			Session.current = new GuestSession();
	}
	
	/*
	determines whether an Enter key is pressed
	*/
	private void DetectEnterKey() {
		pressedEnter = false;
		if(Event.current.keyCode == KeyCode.Return) {
			switch(Event.current.type) {
				case EventType.KeyDown:
					// Key repeat sends further KeyDown events while the key is held; because
					// enterDown is already true, these give false, so one press submits once.
					pressedEnter = !enterDown;
					enterDown = true;
					break;
				case EventType.KeyUp:
					enterDown = false;
					break;
			}
		}
	}
	
	/// <summary>
	/// The integer values are stored under ActiveLoginTab and cast back in doLogin, so reordering
	/// members changes what saved tabs mean.
	/// </summary>
	enum Window {None, CS2NLogin, LocalLogin, LocalNewUser}
	private Window activeWindow = Window.None;
	
	void OnGUI()
	{
		// doLogin sets activeWindow, so on later frames isWindowOpen is true and this call is
		// skipped until a window closes while the session is still offline.
		if (!isWindowOpen() && !Session.current.IsOnline())
			doLogin();
		
		DetectEnterKey();
		
		switch (activeWindow) {
		case Window.None: // do nothing
			break;
		case Window.CS2NLogin:
			GUI.skin = skinCS2N;
			// A fresh control ID serves as the window ID, and FocusWindow brings that window to
			// the front each frame.
			int windowCS2N = GUIUtility.GetControlID(FocusType.Passive);
			// moveUp lifts the 600 by 500 window from y = 150; for example, moveUp 50 puts its top
			// at y = 100.
			GUI.Window(windowCS2N, new Rect(100f, 150.0f-moveUp, 600f,
					500), DoCS2NLoginWindow, string.Empty);
			GUI.FocusWindow(windowCS2N);
			break;
		case Window.LocalLogin:
			GUI.skin = skinLocal;
			int windowLocal = GUIUtility.GetControlID(FocusType.Passive);
			GUI.Window(windowLocal, new Rect(100f, 150.0f-moveUp, 600f,
					500), DoLocalLoginWindow, string.Empty);
			GUI.FocusWindow(windowLocal);
			break;
		case Window.LocalNewUser:
			GUI.skin = skinLocal;
			int windowNew = GUIUtility.GetControlID(FocusType.Passive);
			GUI.Window(windowNew, new Rect(100f, 150.0f-moveUp, 600f,
					500), DoNewUserWindow, string.Empty);
			GUI.FocusWindow(windowNew);
			break;
		}
	}

	void drawCopyright() {
		GUILayout.BeginArea(copyRightRect);
		GUILayout.Label(ProductInfo.current.copyright, copyrightText);
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Persists remembered credentials in PlayerPrefs; only the password passes through crypt.
	/// </summary>
	static class CredsStore
	{
		static readonly byte[] key = Encoding.Default.GetBytes("REPLACE_WITH_CREDENTIAL_KEY");
		
		/// <summary>
		/// XORs byte n with key byte n mod the key length; XOR twice restores the bytes, so one
		/// method serves both set and get.
		/// </summary>
		static string crypt(string s) {
			byte[] bytes = Encoding.Default.GetBytes(s);
			for (int n = 0; n < bytes.Length; n++)
				bytes[n] ^= key[n % key.Length];
			return Encoding.Default.GetString(bytes);
		}
		public static string password {
			get { return crypt(PlayerPrefs.GetString("RememberedPassword", string.Empty)); }
			set { PlayerPrefs.SetString("RememberedPassword", crypt(value)); }
		}	
		public static string username {
			get { return PlayerPrefs.GetString("RememberedUser", string.Empty); }
			set { PlayerPrefs.SetString("RememberedUser", value); }
		}
		public static bool remember {
			get { return PlayerPrefs.GetInt("RememberCreds", 0) != 0; }
			set { PlayerPrefs.SetInt("RememberCreds", value ? 1 : 0); }
		}
	}

	public void doLogin()
	{
		
		enabled = true;
		cs2n_message = string.Empty;
		local_message = string.Empty;
		
		// These stay empty unless remember is on; the password comes back through crypt.
		username = CredsStore.remember? CredsStore.username : string.Empty;
		password = CredsStore.remember? CredsStore.password : string.Empty;
		
		// The runtime type name of the session being replaced picks the tab. NullSession uses the
		// last successful tab, or CS2N if none is saved. Guest and local sessions open the local
		// tab. Any other type opens the CS2N tab.
		switch(Session.current.GetType().Name) {
		case "NullSession":
			activeWindow = (Window)PlayerPrefs.GetInt("ActiveLoginTab", (int)Window.CS2NLogin); break;
		default:
			activeWindow = Window.CS2NLogin; break;
		case "GuestSession":
		case "LocalSession":
			activeWindow = Window.LocalLogin; break;
		}
		
		// Assigned last so the type switch above still sees the old session.
		Session.current = new NullSession();
	}
	
	public bool isWindowOpen() { return activeWindow != Window.None; }
	
	
	private bool available = true;
	
	void DrawTabs()
	{
		if (GUI.Button(new Rect(169f, 6f, 155f, 40f), tabLocal)) {
			activeWindow = Window.LocalLogin;
			cs2n_message = string.Empty;
			local_message = string.Empty;
		}
		
		if (GUI.Button(new Rect(12f, 6f, 155f, 40f), tabCS2N)) {
			activeWindow = Window.CS2NLogin;
			cs2n_message = string.Empty;
			local_message = string.Empty;			
		}
	}
	
	void DoCS2NLoginWindow(int windowID)
	{
		drawCopyright();

		// available still holds the previous call's result, so a message left over from the
		// unavailable state is cleared once the service returns; if it is still down, the message
		// is set again below.
		if (!available)
			cs2n_message = string.Empty;
		available = CS2N.IsAvailable();
		
		GUI.Label(new Rect(0f, 0f, 600f, 300f), available? backgroundCS2N : backgroundCS2NDisabled);
		// Greys out the create button, the fields and sign-in while the service is unreachable.
		GUI.enabled = available;
		if (!available)
			cs2n_message = "Connecting to CS2N...\nMake sure you are connected to the Internet or use a local account";

		if (GUI.Button(new Rect(20f, 235f, 180f, 40f), buttonCreateCS2N))
			Application.OpenURL("http://www.cs2n.org/signup");
		
		// While a CS2N session is current, the fields are read-only and sign-in is ignored, so a
		// second attempt can't start during one already made.
		bool cs2n = Session.current is CS2N;
		GUI.enabled &= !cs2n;
		
		DetectEnterKey();
		GUI.SetNextControlName("textUsername");
		username = GUI.TextField(new Rect(344f, 98f, 225f, 20f), username);
		GUI.SetNextControlName("textPassword");
		password = GUI.PasswordField(new Rect(344f, 127f, 225f, 20f), password, '*');
		
		// Undoes the cs2n mask for the button only; the !cs2n check below then ignores presses.
		GUI.enabled = available;
		// Enter also submits. The nested if has no braces, so only the login block depends on this
		// condition.
		if (GUI.Button(new Rect(402f, 235.0f, 180f, 40f), buttonSigninCS2N) || pressedEnter)
			if (!cs2n) {
				cs2n_message = "Logging in...";
				Session.current = new CS2N();
				// On success the callback closes the window and saves this tab for next time. On
				// failure it restores a NullSession and keeps the window open for another try.
				Session.current.Login(username, password, delegate(LoginResult result) {
					switch(result) {
					case LoginResult.SUCCESS:
						// Credentials are stored only if the box is ticked when the result
						// arrives.
						if (CredsStore.remember) {
							CredsStore.username = username;
							CredsStore.password = password; 
						}
		    			Debug.Log("CS2N Login Successful"); 
						cs2n_message = string.Empty;
		    			activeWindow = Window.None;
						PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.CS2NLogin);
						break;
					case LoginResult.ERROR_SEARCH:
		    			Debug.Log("Login Unsuccessful");
						cs2n_message = "Could not log into CS2N.\nCheck your username and password";
		    			Session.current = new NullSession(); break;
					case LoginResult.ERROR_NO_ACCESS:
		    			Debug.Log("CS2N Unreachable");
						cs2n_message = "Could not connect to CS2N. Please check that you are connected to the Internet.";
		    			Session.current = new NullSession(); break;
					case LoginResult.ERROR_UNKNOWN:
						Debug.Log("CS2N Unknown Login Error");
						cs2n_message = "An unknown error occurred when trying to log in to CS2N. Please try again.";
						Session.current = new NullSession(); break;
					}
				});
			}
		
		// The toggle writes PlayerPrefs every frame. Unticking wipes both saved values at once, so
		// a later tick stores nothing until the next successful sign-in.
		CredsStore.remember = GUI.Toggle(new Rect(547f, 150f, 25f, 25f), CredsStore.remember, string.Empty);

		if (!CredsStore.remember) {
			CredsStore.username = string.Empty;
			CredsStore.password = string.Empty;
		}
		
		// The tabs stay clickable even when the service is down or a CS2N login is underway.
		GUI.enabled = true;
		DrawTabs();
		
		GUI.Label(new Rect(212f, 185f, 200f, 45f), cs2n_message, messageStyle);
	}
	
	
	void DoLocalLoginWindow(int windowID)
	{
		drawCopyright();

		if (!available)
			local_message = string.Empty;
		available = LocalSession.IsAvailable();
		GUI.Label(new Rect(0f, 0f, 600f, 300f), available? backgroundLocal : backgroundLocalDisabled);
		GUI.enabled = available;		
		if (!available)
			local_message = "You do not have the ability to log in locally on this computer";
		
		// Clears every field before switching, so the new-user form starts blank.
		if (GUI.Button(new Rect(20f, 235f, 180f, 40f), buttonCreateLocal)) {
			firstName = string.Empty;
			lastName = string.Empty;
			section = string.Empty;
			username = string.Empty;
			password = string.Empty;
			local_message = string.Empty;
			activeWindow = Window.LocalNewUser;
		}
		
		DetectEnterKey();
		GUI.SetNextControlName("textUsername");
		username = GUI.TextField(new Rect(344f, 98f, 225f, 20f), username);
		GUI.SetNextControlName("textPassword");
		password = GUI.PasswordField(new Rect(344f, 127f, 225f, 20f), password, '*');
		
		// Each click or Enter installs a new LocalSession and calls Login on it; results are
		// handled as in the CS2N window, but success saves the local tab.
		if (GUI.Button(new Rect(402f, 193f, 180f, 40f), buttonSigninLocal) || pressedEnter) {
			Session.current = new LocalSession();
		    Session.current.Login(username, password, delegate(LoginResult result) {
	    		switch(result) {
	    		case LoginResult.SUCCESS:
					if (CredsStore.remember) {
						CredsStore.username = username;
						CredsStore.password = password; 
					}
	    			Debug.Log("Local Login Successful"); 
					local_message = string.Empty;
	    			activeWindow = Window.None;
	    			PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
	    			break;
	    		case LoginResult.ERROR_SEARCH:
	    			Debug.Log("Local login credential mismatch");
					local_message = "Your username or password are incorrect";
	    			Session.current = new NullSession(); break;
	    		case LoginResult.ERROR_NO_ACCESS:
	    			Debug.Log("Local login access denied");
					local_message = "You do not have the ability to log in locally on this computer";
					Session.current = new NullSession(); break;
				case LoginResult.ERROR_UNKNOWN:
					Debug.Log("Unknown local login error");
					local_message = "An unknown error occurred when trying to log in. Please try again.";
					Session.current = new NullSession(); break;
	    		}
	    	});
		}
		
		CredsStore.remember = GUI.Toggle(new Rect(547f, 150f, 25f, 25f), CredsStore.remember, string.Empty);

		if (!CredsStore.remember) {
			CredsStore.username = string.Empty;
			CredsStore.password = string.Empty;
		}
		
		GUI.enabled = true;		
		// GUI.enabled is true here, so guest sign-in works even when local login is unavailable;
		// it sets the session directly without calling Login.
		if (GUI.Button(new Rect(402f, 235.0f, 180f, 40f), buttonSigninGuest)) {
			Session.current = new GuestSession();
			activeWindow = Window.None;
			PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
		}
		
		DrawTabs();
		
		GUI.Label(new Rect(212f, 175f, 180f, 100f), local_message, messageStyle);
	}


	void DoNewUserWindow(int windowid) {
		drawCopyright();

		GUI.Label(new Rect(0f, 0f, 600f, 300f), backgroundNewUser);
		
		DetectEnterKey();
		
		GUI.SetNextControlName("textFirstname");
		firstName = GUI.TextField(new Rect(344f, 98f, 225f, 20f), firstName);
		GUI.SetNextControlName("textLastname");
		lastName = GUI.TextField(new Rect(344f, 127f, 225f, 20f), lastName);
		GUI.SetNextControlName("textSection");
		section = GUI.TextField(new Rect(344f, 156f, 225f, 20f), section);
		GUI.SetNextControlName("textUsername");
		username = GUI.TextField(new Rect(344f, 185f, 225f, 20f), username);
		GUI.SetNextControlName("textPassword");
		password = GUI.PasswordField(new Rect(344f, 214f, 225f, 20f), password, '*');
		
		// The unbraced if covers the whole validation if/else, so these checks run only on a click
		// or an Enter press.
		if (GUI.Button(new Rect(337f, 235f, 240f, 40f), buttonNewUser) || pressedEnter) 
		if (		string.IsNullOrEmpty(firstName)
				|| string.IsNullOrEmpty(lastName)
				|| string.IsNullOrEmpty(section)
				|| string.IsNullOrEmpty(username)
				|| string.IsNullOrEmpty(password)) {
				// Any empty field blocks creation; the values are not checked in any other way
				// here.
				local_message = "Please fill out all information fields";
		}
		else {
			LocalSession session = new LocalSession();
			// NewUser returns its result directly; only on SUCCESS is the session installed and
			// Login called with the same credentials.
			LoginResult result = session.NewUser(username, password, section, firstName, lastName);
			switch(result) {
			case LoginResult.SUCCESS:
				Debug.Log("New User Created"); 
				Session.current = session;
				Session.current.Login(username, password, delegate(LoginResult success) {
					if (success == LoginResult.SUCCESS) {
						if (CredsStore.remember) {
							CredsStore.username = username;
							CredsStore.password = password; 
						}
				    	Debug.Log("Login Successful after creating local user"); 
						local_message = string.Empty;
						activeWindow = Window.None;
						PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
					} else {
						Debug.Log("Login Unsuccessful after creating local user: "
								+ Enum.GetName(typeof(LoginResult), success));
						local_message = "Could not login with the newly created user account. Please try again";
						Session.current = new NullSession();
					}
				});
				break;
			// Here ERROR_SEARCH means the username already exists, whereas in the login windows it
			// means the credentials didn't match.
			case LoginResult.ERROR_SEARCH:
				Debug.Log("User already exists");
				local_message = "That username is already taken. Please choose a different one";
				break;
			// On any creation failure, Session.current is left unchanged and the form stays open.
			case LoginResult.ERROR_NO_ACCESS:
				Debug.Log("Access denied when creating user");
				local_message = "You are not able to create new accounts";
				break;
			case LoginResult.ERROR_UNKNOWN:
				Debug.Log("Could not create new user (generic error)");
				local_message = "The new user account could not be created";
				break;
			}
		}

		DrawTabs();
		
		GUI.Label(new Rect(48f, 220f, 195f, 60f), local_message, messageStyle);
	}
}
