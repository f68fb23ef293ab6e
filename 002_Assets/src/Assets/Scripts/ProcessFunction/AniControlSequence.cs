/*
 * Plays the inherited clips one after another: setting _Play, directly or through ActiveAndPlay,
 * makes the next Update stop the Animation and queue every clip in array order.
 */
using UnityEngine;

public class AniControlSequence : AniControlBase
{
    public bool _Play = false;

    void Awake()
    {

    }

    void Update()
    {
        if (!_Play)
        {
            return;
        }

        Play();
        // Clearing the flag after Play means each request plays the sequence only once.
        _Play = false;
    }

    public override void Initialize()
    {
        
    }

    public override void Play()
    {
        Stop();
        Initialize();

        foreach (AniControlInfo aniControlInfo in _arrAnimation)
        {
            GetComponent<Animation>().PlayQueued(aniControlInfo._aniClip.name);
        }
    }

    public override void Stop()
    {
        GetComponent<Animation>().Stop();
    }

    public void ActiveAndPlay()
    {
        gameObject.SetActive(true);
        _Play = true;
    }
}
