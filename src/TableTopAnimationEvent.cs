/*
 * Drives a table animator through idle and hit states and, once the table is ready, hands control
 * to a caller's callback or loads a target scene. StartAnimation stores the callback and starts a
 * 0.25 second delay before switching from Idle to HIT. TableReady consumes the callback exactly
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lets another component take over when the table finishes its animation instead of loading a
/// scene.
/// </summary>
public abstract class TableTopAnimationCallback : MonoBehaviour {
    public abstract void TableReady();
}

public class TableTopAnimationEvent : MonoBehaviour {

    private Animator _anim;
    public string _targetScene; //This is the target scene.

    public ScoreCardScript _scoreCardScript;

    private TableTopAnimationCallback _callback; //This is for the other scene to check if the game is ready...
	// Use this for initialization
	void Start () {
        _anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartAnimation(TableTopAnimationCallback callback) {
        _anim.SetBool("Idle", true);
        StartCoroutine("runDelay");
        _callback = callback;
    }

    public bool IsIdle() {
        return _anim.GetBool("Idle");
    }

    void TableReady() {
        // Unity's object bool check is false for null and for destroyed components, so either case
        // falls back to loading the scene.
        if (_callback) {
            _callback.TableReady();
        }
        else {
            SwitchScene();
        }

        // Cleared so a second TableReady call loads the scene rather than repeating the callback.
        _callback = null;
    }

    void SwitchScene() {
        // A null or empty scene name makes this a no-op.
        if (_targetScene != null && _targetScene.Length > 0)
        {
            SceneManager.LoadScene(_targetScene);
        }
    }

    IEnumerator runDelay()
    {
        yield return new WaitForSeconds(.25F);
        _anim.SetBool("Idle", false);
        _anim.SetBool("HIT", true);
    }

    void StopTableReset()
    {
        _anim.SetBool("HIT", false);
    }

    public void BackToIdle()
    {
        _anim.SetBool("Idle", true);
    }
}
