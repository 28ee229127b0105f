/*
 * Sequences a kick with a video. Once the VideoPlayer passes a set time, the ball spins and flies
 * to target, holds there for three seconds, then the video resumes with sound and the ball drifts
 * to outPosition. Camera smoothing through SmoothTransform is on during the flight, off during the
 * hold, on again afterwards and off one second later. DravezaLost puts everything back.
 */
using UnityEngine;
using UnityEngine.Video;

public class PritevanKickAnim : MonoBehaviour {

    VideoPlayer kokorVid;
    AudioSource audioS;
    bool kicked;
    bool onTarget;
    bool isRotate;
    bool completed;
    Camera arCam;
    float timeFly;
    float timeOnCam;
    float timeElapsed;
    public GameObject rotatePoint;
    public GameObject ball;
    public GameObject target;
    public GameObject startPos;
    public GameObject outPosition;

    void Start () {
        timeElapsed = 1f;
        timeFly = 1.2f;
        timeOnCam = 3f;
        arCam = FindObjectOfType<Camera>();
        isRotate = false;
        completed = false;
        onTarget = false;
        kicked = false;
        kokorVid = GetComponent<VideoPlayer>();
        audioS = GetComponent<AudioSource>();
        audioS.mute = true;
	}
	
    void Update()
    {
        // The video halts itself at 1.85 s until the hold completes, so the flight and hold play
        // over a paused frame.
        if(kokorVid.time >= 1.85 && !completed && kokorVid.isPlaying)
        {
            kokorVid.Pause();
        }
    }

	void LateUpdate ()
    {
        if( isRotate )
        {
            ball.transform.Rotate( Vector3.right + Vector3.up, 70f * Time.deltaTime );
        }
        // Once isRotate is set, this branch is skipped, so the kick fires once per run until
        // DravezaLost.
        if( kokorVid.time >= 1.181 && !isRotate )
        {
            Debug.Log( "УДАР!!!" );
            isRotate = true;
            kicked = true;
            arCam.GetComponent<SmoothTransform>().enabled = true;
        }else if(kicked && !onTarget )
        {
            // At 60 fps the ball covers about 17% of the remaining distance per frame and never
            // lands exactly, so the 0.006 distance test ends the flight.
            ball.transform.position = Vector3.Lerp( ball.transform.position, target.transform.position, Time.deltaTime * 10f);
            Debug.Log("Calculated");
            if(Vector3.Distance(target.transform.position, ball.transform.position) < 0.006 )
            {
                onTarget = true;
                arCam.GetComponent<SmoothTransform>().enabled = false;
            }
        }else if( onTarget && !completed)
        {
            if( timeOnCam <= 0f)
            {
                arCam.GetComponent<SmoothTransform>().enabled = true;
                kokorVid.Play();
                audioS.mute = false;
                completed = true;
            }
            else
            {
                // Pinning the ball each frame keeps it on target even if target moves.
                ball.transform.position = target.transform.position;
                timeOnCam -= Time.deltaTime;
            }
                
        }else if (completed)
        {
            ball.transform.position = Vector3.Lerp( ball.transform.position, outPosition.transform.position, Time.deltaTime * 3f );
            // timeElapsed keeps camera smoothing on for one more second after the ball leaves.
            if( timeElapsed <= 0f)
            {
                arCam.GetComponent<SmoothTransform>().enabled = false;
            }
            else timeElapsed -= Time.deltaTime;
            
        }
    }

    public void DravezaLost()
    {
        audioS.mute = true;
        kicked = false;
        onTarget = false;
        isRotate = false;
        completed = false;
        timeElapsed = 1f;
        timeFly = 1.2f;
        timeOnCam = 3f;
        ball.transform.position = startPos.transform.position;
        arCam.GetComponent<SmoothTransform>().enabled = false;
    }
}
