/*
 * Shows the win-streak count followed by a localized suffix, and hides the object when the streak
 * is 0 or less.
 */
using UnityEngine;

public class TopBarStreakScript : MonoBehaviour
{
    public TextMesh _numberMesh;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetStreak(int streak)
    {
        if (streak > 0)
        {
            gameObject.SetActive(true);
        } else
        {
            gameObject.SetActive(false);
        }

        // The text is set even while hidden; a streak of 3 gives "3 " followed by the localized
        // Framework.WinInARow text.
        _numberMesh.text = streak.ToString() + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("Framework.WinInARow");
    }
}
