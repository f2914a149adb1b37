/*
 * An IMGUI test panel that draws according to _big2PhotonClient.state. When disconnected it shows
 * the offline reason and a Connect button. When connected or logged in anonymously it shows
 * username and password fields with a Login button. When logged in with an account it shows a
 * field and button for publishing an announcement, plus fields for scheduling or cancelling a
 * server shutdown. The input strings are fields, so typed text persists between OnGUI calls, and
 * Start fills the date fields with the current UTC date and hour.
 */
using System;
using UnityEngine;

public class TestGui : MonoBehaviour
{
    public Big2PhotonClient _big2PhotonClient;

    public GUIStyle HiglightStyle;


    private string UserNameInput = "tester@mail.example";
    private string PasswordInput = "password";

    private string AnnouncementInput = string.Empty;


    private string yearInput = string.Empty;
    private string monthInput = string.Empty;
    private string dayInput = string.Empty;
    private string hourInput = string.Empty;

    /// <summary>
    /// Caps each text field at 200 characters.
    /// </summary>
    private int MaxInput = 200;




    public bool DebugInputEnabled = true;
    private string DebugHelptext = string.Empty;

    void Start()
    {
        // UTC here matches the UTC kind used when the shutdown time is built.
        DateTime time = DateTime.UtcNow;
        yearInput = time.Year.ToString();
        monthInput = time.Month.ToString();
        dayInput = time.Day.ToString();
        hourInput = time.Hour.ToString();

    }

    void Update()
    {

    }

    void OnGUI()
    {
        


        // States not listed here draw nothing.
        switch( _big2PhotonClient.state  )
        {
            case Big2PhotonClient.ClientState.Disconnected:
                // The area sits a quarter of the width in from the left and is half the screen
                // wide.
                GUILayout.BeginArea(new Rect(Screen.width/4, Screen.height/3, Screen.width/2, Screen.height/2));
                GUILayout.Label("Big2 Demo", HiglightStyle);
                GUILayout.Label("Offline", HiglightStyle);
                GUILayout.Label(_big2PhotonClient.OfflineReason);
                if (GUILayout.Button("Connect"))
                {
                    _big2PhotonClient.Connect(true);
                }
                GUILayout.EndArea();
                break;
            case Big2PhotonClient.ClientState.Connected:
            case Big2PhotonClient.ClientState.LoggedInAnonymously:
			
                bool login = false;

                GUILayout.BeginArea(new Rect(Screen.width / 3, Screen.height / 3, Screen.width / 3, Screen.height / 2));
                GUILayout.Label("Big2 Demo", HiglightStyle);
                GUILayout.Label("Enter username:");
                UserNameInput = GUILayout.TextField(UserNameInput, MaxInput);

                PasswordInput = GUILayout.TextField(PasswordInput, MaxInput);


                login = GUILayout.Button("Login");

                if (DebugInputEnabled)
                {
                    GUILayout.Label(DebugHelptext);
                }
                GUILayout.EndArea();

                // && binds tighter than ||, so login runs on a button click or on a Return
                // key-down event.
                if (login || Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return)
                {
                    _big2PhotonClient.Login(UserNameInput, PasswordInput);
                }
                break;

            case Big2PhotonClient.ClientState.LoggedInWithAccount:
                bool postAnnounce = false;

                GUILayout.BeginArea(new Rect(Screen.width / 3, Screen.height / 6, Screen.width / 3, Screen.height / 2 ));
                GUILayout.Label("Big2 Announcement", HiglightStyle);
                GUILayout.Label("Enter announcement:");
                AnnouncementInput = GUILayout.TextField(AnnouncementInput, MaxInput);

                postAnnounce = GUILayout.Button("Publish Announcement");
                GUILayout.EndArea();

                if ( postAnnounce )
                {
                    _big2PhotonClient.PublishAnnouncement(AnnouncementInput);
                    Debug.Log("Announce " + AnnouncementInput);
                }

                bool startCountDown = false;
                bool cancelCountDown = false;

                GUILayout.BeginArea(new Rect(Screen.width / 3, Screen.height / 3, Screen.width / 3, Screen.height / 2));
                GUILayout.Label("Server Shutdown At:");
                GUILayout.Label("Year:");
                yearInput = GUILayout.TextField(yearInput, MaxInput);
                GUILayout.Label("Month:");
                monthInput = GUILayout.TextField(monthInput, MaxInput);
                GUILayout.Label("Day:");
                dayInput = GUILayout.TextField(dayInput, MaxInput);
                GUILayout.Label("Hour:");
                hourInput = GUILayout.TextField(hourInput, MaxInput);

                startCountDown = GUILayout.Button("Start Countdown");
                cancelCountDown = GUILayout.Button("Cancel Countdown");

                GUILayout.EndArea();

                if ( startCountDown )
                {
                    // Convert.ToInt32 throws FormatException on text that is not a number, and
                    // DateTime throws on an out-of-range date. The time is set to the hour, so an
                    // hour of 13 means 13:00:00 UTC, sent as DateTime ticks.
                    DateTime time = new DateTime(Convert.ToInt32(yearInput), Convert.ToInt32(monthInput), Convert.ToInt32(dayInput), Convert.ToInt32(hourInput), 0, 0, DateTimeKind.Utc);
                    _big2PhotonClient.PublishServerShutDown(time.Ticks);

                    Debug.Log("shuw down " + time);
                }

                if ( cancelCountDown )
                {
                    // Zero ticks is what the cancel button sends.
                    _big2PhotonClient.PublishServerShutDown( 0 );
                }

                break;
        }
        HandleDebugInput();

    }

    private void HandleDebugInput()
    {
        if (!DebugInputEnabled) return;
    }
}
