using UnityEngine;

/// <summary>
/// VuforiaTrack plays and stops the AudioSource on this object itself.
/// </summary>
public class UFOAnimScript : MonoBehaviour
{
    Animator ufoAnim;
    void Start()
    {
        ufoAnim = GetComponent<Animator>();
    }
    public void UfoFound()
    {
        ufoAnim.SetTrigger("Detected");
    }

    public void UfoLost()
    {
        ufoAnim.SetTrigger("Lost");
    }
}
