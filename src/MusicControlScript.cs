/*
 * Plays one music source whose volume is the product of a fixed maximum, a user level and a fade
 * percentage from 0 to 1. Start reads the saved mute flag and music level, and so sets the initial
 * volume before playing. MuteTrack and UnMuteTrack flip the mute flag and start a fade. Update
 * then moves the percentage by one full range per transitionTime seconds until it reaches 0 or 1.
 */
using UnityEngine;

public class MusicControlScript : MonoBehaviour {

    public AudioSource _Music;

    public MuteButton _mutebutton;

    public bool _isMuted = false;

    public float _maxVolume;
    public float _volumeLvl;

    /// <summary>
    /// Fade multiplier kept in the range 0 to 1; 0 is silent and 1 is full volume.
    /// </summary>
    private float _transitionPercent;
    private bool isTranisitioning = false;
    private float transitionTime;
    private float transitionStep;

    void Start()
    {
        _isMuted = PreferenceHelper.GetMute();
        
        if (_isMuted)
        {
            _transitionPercent = 0;
        }
        else
        {
            _transitionPercent = 1;
        }
        _volumeLvl = PreferenceHelper.GetMusicLevel();
        _Music.volume = _maxVolume * _transitionPercent * _volumeLvl;
        _Music.Play();
    }

    // Update is called once per frame
    public void Update()
    {
        if (isTranisitioning)
        {
            // With transitionStep -1, a time of 2 and deltaTime 0.5, each frame subtracts 0.25, so
            // a fade from 1 reaches 0 after four frames.
            _transitionPercent += (transitionStep * Time.deltaTime ) / transitionTime;
            if (_transitionPercent >= 1)
            {
                _transitionPercent = 1;
                isTranisitioning = false;
            }
            else if (_transitionPercent <= 0)
            {
                _transitionPercent = 0;
                isTranisitioning = false;
            }
            _Music.volume = _maxVolume * _transitionPercent * _volumeLvl;
        }
    }

    public void SetMusicVolume(float lvl)
    {
        _volumeLvl = lvl;
        // Changing the level keeps the current fade; while muted the percentage is 0, so the
        // volume stays 0.
        _Music.volume = _maxVolume * _transitionPercent * _volumeLvl;
    }

    public void MuteTrack(float time)
    {
        if (_isMuted)
        {
            return;
        }
        // The flag is set even when no fade is needed, so a later UnMuteTrack call still fades
        // back in.
        _isMuted = true;
        if (_transitionPercent == 0)
        {
            return;
        }
        isTranisitioning = true;
        transitionStep = -1;
        transitionTime = time;
    }

    public void UnMuteTrack(float time)
    {
        if (_isMuted)
        {
            _isMuted = false;
            if (_transitionPercent == 1)
            {
                return;
            }
            isTranisitioning = true;
            transitionStep = 1;
            transitionTime = time;
        }
        else {
            return;
        }        
    }

    public bool IsMuted() {
        return _isMuted;
    }
}
