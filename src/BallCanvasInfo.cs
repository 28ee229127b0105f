/*
 * AnimStart plays the sound on the first pass and, once AnimEnd has set reverse, marks ended
 * instead of playing. TrackLost clears both flags, fires the Lost trigger and stops any playing
 * sound.
 */
using UnityEngine;

public class BallCanvasInfo : MonoBehaviour {

    [HideInInspector]
    public Animator canAnim;
    bool reverse;
    [HideInInspector]
    public bool ended;
    public Camera cam;

    void Start () {
        canAnim = GetComponent<Animator>();
        ended = false;
        reverse = false;
	}

    public void AnimStart()
    {
        if( reverse )
        {
            ended = true;
        }
        else GetComponent<AudioSource>().Play();
    }

    public void AnimEnd()
    {
        reverse = true;
    }

    public void TrackLost()
    {
        reverse = false;
        ended = false;
        canAnim.SetTrigger( "Lost" );
        if( GetComponent<AudioSource>().isPlaying ) GetComponent<AudioSource>().Stop();
    }
}
