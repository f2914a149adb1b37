/*
 * Picks the phone or tablet camera from the screen's aspect ratio on wake, and reloads the first
 * scene whenever Return is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Control_FX : MonoBehaviour
{
    //Phone
    public GameObject phoneCam;
    public GameObject padCam;


    private void Awake()
    {
        // A 1920x1080 screen gives about 1.78, above 1.5, so the phone camera is used; 1024x768
        // gives about 1.33, so the pad camera is used.
        if ((float)Screen.width / (float)Screen.height > 1.5) //如果是手机横屏
        {
            phoneCam.SetActive(true);
            padCam.SetActive(false);
        }
        else
        {
            phoneCam.SetActive(false);
            padCam.SetActive(true);
        }
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        newGame();

    }
    public void newGame()
    {
        /*按下回车开始*/
        if (Input.GetKeyDown(KeyCode.Return))
        {
            ResetGame();
        }

    }
    public void ResetGame()
    {
        // Build index 0 is the first scene in the build settings.
        SceneManager.LoadScene(0);
    }
}
