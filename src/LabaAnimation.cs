/*
 * Fires the Detected or Lost trigger on the object's Animator, which Start fetches once.
 */
using UnityEngine;

public class LabaAnimation : MonoBehaviour
{
    Animator labaAnim;
    void Start()
    {
        labaAnim = GetComponent<Animator>();
    }
    public void LabaDetected()
    {
        labaAnim.SetTrigger("Detected");
    }

    public void LabaLost()
    {
        labaAnim.SetTrigger("Lost");
    }
}
