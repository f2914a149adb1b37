using UnityEngine;
using UnityEngine.SceneManagement;

public class Button_Target : MonoBehaviour
{

    public int _Level = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadScene()
	{

		// Replaces the current scene; the name must be in the build's scene list.
		SceneManager.LoadScene ("LocalGamePlay2");

    }
}
