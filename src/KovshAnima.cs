/*
 * Fires the Show trigger once after three seconds of tracking, and fires Lost and restarts the
 * countdown when tracking ends.
 */
using UnityEngine;

public class KovshAnima : MonoBehaviour
{
    Animator kovshAnim;
    bool tracked;
    float timeToShow;
    bool playing;
    void Start()
    {
        kovshAnim = GetComponent<Animator>();
        playing = false;
        tracked = false;
        timeToShow = 3f;
    }
    public void KovshTrack()
    {
        tracked = true;
        
    }

    public void KovshUntrack()
    {
        kovshAnim.SetTrigger("Lost");
        tracked = false;
        playing = false;
        timeToShow = 3f;
    }
    // Update is called once per frame
    void Update()
    {
        if (tracked&& !playing)
        {
            // The countdown ticks by frame time only while tracked and not yet shown; KovshUntrack
            // puts it back to 3.
            if (timeToShow <=0)
            {
                kovshAnim.SetTrigger("Show");
                playing = true;
            }
            else
            {
                timeToShow -= Time.deltaTime;
            }
        }
    }
}
