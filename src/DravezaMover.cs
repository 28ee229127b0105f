/*
 * Moves the object along the path segment by segment each frame while playing, spinning it as it
 * goes. After the last segment it stops and calls comp. StopPlay clears the completed flag and
 * returns to startBall, so it must run before StartPlay can move the object again.
 */
using UnityEngine;

public class DravezaMover : MonoBehaviour
{
    public PritevanTraj path; // movement path
    public float speed = 1; // normal speed
    public bool isRotate;
    public PlayMode mode;
    public Transform startBall;

    int curSeg;
    float transition;
    bool isCompleted;
    bool isPlaying;

    private void Update()
    {

        if (path == null) // return unless path is valid
            return;

       if(isCompleted == false  && isPlaying ==  true)
       {
            Play();
            // The spin is applied after Play, so it adds to any path orientation set this frame.
            transform.Rotate(Vector3.right + Vector3.up, 90*Time.deltaTime);
        }
    }

    void Play()
    {
        // update coordinate with local speed value
        transition += Time.deltaTime * speed/2.5f; // rail (0 to 1)

        if (transition > 1)
        {
            transition = 0;
            curSeg++;
            // Segment indices run from 0 to points.Length - 2, so 4 points give segments 0 to 2.
            if (curSeg == path.points.Length - 1)
            {
                // comp delegate
                isCompleted = true;
                if (comp != null)
                    comp();
                return;
            }
        }
        else if (transition < 0)
        {
            transition = 1;
            curSeg--;
        }

        // update position
        transform.position = path.PositionOnRaill(curSeg, transition, mode);
        if (isRotate == true)
       {
            // update rotation
            transform.rotation = path.Orientation(curSeg, transition);
        }
    }



    public void StartPlay()
    {
        isPlaying = true;
    }

    public void StopPlay()
    {
        curSeg = 0;
        transition = 0;
        isPlaying = false;
        isCompleted = false;
        transform.position = startBall.position;
    }



    // completed delegate
    public delegate void CompletedProc();
    public CompletedProc comp;
}
