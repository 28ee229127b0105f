/*
 * Sequences a video, its audio and a DravezaMover path for one marker: the video pauses at 1.7 s
 * and resumes with sound once ballCanvas reports ended. The mover's completion callback and
 * ballCanvas.ended decide where LateUpdate places the mover, and DravezaLost resets it all.
 */
using UnityEngine;
using UnityEngine.Video;

public class NewKokorBall : MonoBehaviour
{
    public Animator dravezaFade;
    public BallCanvasInfo ballCanvas;
    public Transform outPos;
    public Transform targetPos;
    public DravezaMover mover;
    VideoPlayer  kokorVid;
    AudioSource dravezaAudio;
    Vector3 targetStrtPos;
    bool  fly, stopped, completed, kicked;

    void Start()
    {
        // Saved so DravezaLost can return targetPos after it drifts toward outPos.
        targetStrtPos = targetPos.localPosition;
        stopped = false;
        completed = false;
        kicked = false;
        fly = false;
        dravezaAudio = GetComponent<AudioSource>();
        dravezaAudio.mute = true;
        kokorVid = GetComponent<VideoPlayer>();
        mover.comp = CompletedPath;
    }

    void Update()
    {
        // stopped limits the pause to the first pass of 1.7 s; after resuming, fly keeps the else
        // branch from calling Play again.
        if (kokorVid.time >= 1.7 && !stopped && kokorVid.isPlaying)
        {
            stopped = true;
            kokorVid.Pause();
        }
        else if (ballCanvas.ended && !fly)
        {
            dravezaAudio.mute = false;
            kokorVid.Play();
            fly = true;
        }
    }

    private void LateUpdate()
    {
        // At 1.181 s of video the mover starts its path, once until DravezaLost clears kicked.
        if (kokorVid.time >= 1.181 && !kicked)
        {
            kicked = true;
            mover.StartPlay();
        }
        if (completed && !ballCanvas.ended)
        {
            mover.transform.position =  targetPos.position;
            mover.transform.Rotate(Vector3.right + Vector3.up, 90 * Time.deltaTime);
        }
        else  if(ballCanvas.ended)
        {
            // Each frame closes a tenth of deltaTime of the remaining gap, about 0.17% at 60 fps,
            // so targetPos eases toward outPos without reaching it.
            targetPos.position = Vector3.Lerp(targetPos.position, outPos.position, Time.deltaTime * 0.1f);
            mover.transform.position = targetPos.position;
            mover.transform.Rotate(Vector3.right + Vector3.up, 90 * Time.deltaTime);
        }
    }


    public void CompletedPath()
    {
        completed = true;
        ballCanvas.canAnim.SetTrigger("InPosition");
    }
    public void DravezaLost()
    {
        stopped = false;
        completed = false;
        kicked = false;
        fly = false;
        dravezaAudio.mute = true;
        kokorVid.Stop();
        mover.StopPlay();
        targetPos.localPosition = targetStrtPos;
        ballCanvas.TrackLost();
        dravezaFade.SetTrigger("Lost");
    }

}
