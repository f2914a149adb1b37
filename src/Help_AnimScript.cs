/*
 * On start, looks up the scene object named "0AudioBucket" and keeps a reference to it, creating
 * an empty object with that name when none is found, so instances started later find the existing
 * one.
 */
using UnityEngine;

public class Help_AnimScript : MonoBehaviour {

    public AudioClip _SoundClip;

    private GameObject _AudioBucket;

    public bool _HelpChat = false;

    public float maxVol = 1;
    public float minVol = 0.8f;

    public float maxDis = 20;
    public float minDis = 10;

    public float _PitchLo = 1.0f;
    public float _PitchHi = 1.0f;

    // Use this for initialization
    void Start()
    {
        _AudioBucket = GameObject.Find("0AudioBucket");
        // GameObject.Find only sees active objects, so an inactive bucket leads to a second one
        // being created.
        if (_AudioBucket == null)
        {
            GameObject newTemp = new GameObject();
            newTemp.name = "0AudioBucket";
            _AudioBucket = newTemp;

        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
