using UnityEngine;

/// <summary>
/// Wakes and puts the robot to sleep, and hands the hand IK the AR camera every frame. The hand
/// counts as in animation while the robot sleeps and for the first 3 s after it wakes.
/// </summary>
public class RoboAmitaion : MonoBehaviour
{
    Animator robotAnim;
    bool awake;
    float wakeTime;
    public RoboHandIK handIK;
    public Camera arCamera;
    void Start()
    {
        robotAnim = GetComponent<Animator>();
        awake = false;
        wakeTime = 3f;
    }
    public void RobotAwaik()
    {
        robotAnim.SetTrigger("Detected");
        awake = true;
        wakeTime = 3f;
    }

    public void RobotLost()
    {
        robotAnim.SetTrigger("Lost");
        awake = false;
    }
    // Update is called once per frame
    void Update()
    {
        bool inAnim = true;
        if (awake)
        {
            if (wakeTime <= 0)
            {
                inAnim = false;
            }
            else
            {
                wakeTime -= Time.deltaTime;
            }
        }
        handIK.CheckRobo(inAnim, arCamera.transform);
    }
}
