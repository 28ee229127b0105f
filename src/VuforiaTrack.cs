/*
 * Routes marker found and lost events, keyed by trackable name, to the scene objects that animate
 * each marker, then sets the bottom prompt. Start caches those objects with FindObjectOfType, so
 * they must exist when it runs. TrackUpdate toggles the scanning circles and runs a switch that
 * also sets mark, which ChangeBottomText then reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VuforiaTrack : MonoBehaviour
{
    /// <summary>
    /// Lost is the idle state; each other value pairs with one trackable name in the switches
    /// below.
    /// </summary>
    enum Markers { Lost, RoboHand, EnterUrgant, BigDataDraveza, Laba, AlienBlock, Kovsh}
    Markers mark;
    public GameObject circles;
    public GameObject handLight;
    public GameObject botomRamp;
    MainCanvasScript mainSC;
    public VideoPlayer[] Videos;
    LabaAnimation laba;
    RoboAmitaion robot;
    NewKokorBall kokorSc;
    UFOAnimScript ufo;
    KovshAnima kovsh;
    void Start()
    {
        mainSC = FindObjectOfType<MainCanvasScript>();
        robot = FindObjectOfType<RoboAmitaion>();
        laba = FindObjectOfType<LabaAnimation>();
        kokorSc = FindObjectOfType<NewKokorBall>();
        ufo = FindObjectOfType<UFOAnimScript>();
        kovsh = FindObjectOfType<KovshAnima>();
    }

    /// <summary>
    /// found comes from DefaultTrackableEventHandler, and name is the trackable name that the
    /// switches match.
    /// </summary>
    public void TrackUpdate(bool found, string name)
    {
        if (found)
        {
            // The scanning circles hide on any found event and return on any lost event.
            circles.SetActive(false);
            TrackCondition(name);
        }
        else
        {
            circles.SetActive(true);
            UntrackCondition(name);
        }
        ChangeBottomText();
    }
    /// <summary>
    /// A name not listed here changes nothing, so mark and the prompt keep their previous state.
    /// </summary>
    void TrackCondition(string tName)
    {
        switch (tName)
        {
            case "RoboHand":
                mark = Markers.RoboHand;
                robot.RobotAwaik();
                handLight.SetActive(true);
                break;
            case "EnterUrgant":
                mark = Markers.EnterUrgant;
                // Videos order is fixed: 0 EnterUrgant, 1 BigDataDraveza, 2 Kovsh. Each entry needs
                // an Animator, and entry 1 also needs a NewKokorBall.
                Videos[0].GetComponent<Animator>().SetTrigger("Detected");
                Videos[0].Play();
                break;
            case "BigDataDraveza":
                mark = Markers.BigDataDraveza;
                Videos[1].Play();
                // Video 1 starts playing, and the NewKokorBall on the same object then pauses and
                // resumes it by playback time.
                Videos[1].GetComponent<NewKokorBall>().dravezaFade.SetTrigger("Detected");
                break;
            case "Laba":
                mark = Markers.Laba;
                laba.LabaDetected();
                break;
            case "AlienBlock":
                mark = Markers.AlienBlock;
                ufo.UfoFound();
                // The UFO audio plays on each detection and is stopped on loss.
                ufo.GetComponent<AudioSource>().Play();
                break;
            case "Kovsh":
                mark = Markers.Kovsh;
                kovsh.KovshTrack();
                Videos[2].Play();
                Videos[2].GetComponent<Animator>().SetTrigger("Detected");
                break;
        }
    }
    void UntrackCondition(string tName)
    {
        // mark becomes Lost before the switch, so any lost event brings back the camera prompt,
        // even for an unlisted name or a marker other than the current one.
        mark = Markers.Lost;
        switch (tName)
        {
            case "RoboHand":
                handLight.SetActive(false);
                robot.RobotLost();
                break;
            case "EnterUrgant":
                Videos[0].GetComponent<Animator>().SetTrigger("Lost");
                Videos[0].Stop();
                break;
            case "BigDataDraveza":
                Videos[1].Stop();
                // DravezaLost resets the ball state so the next detection replays from the start.
                kokorSc.DravezaLost();
                break;
            case "Laba":
                laba.LabaLost();
                break;
            case "AlienBlock":
                ufo.UfoLost();
                ufo.GetComponent<AudioSource>().Stop();
                break;
            case "Kovsh":
                Videos[2].Stop();
                // KovshUntrack restarts the three-second delay, so Show waits again after the next
                // detection.
                kovsh.KovshUntrack();
                Videos[2].GetComponent<Animator>().SetTrigger("Lost");
                break;
        }
    }
    public void ChangeBottomText()
    {
        // Only Lost and RoboHand show text; every other marker clears the label. Each case writes
        // to the first Text under botomRamp, which must have one.
        switch (mark)
        {
            case Markers.Lost:
                botomRamp.GetComponentInChildren<Text>().text = "Наведите камеру на метку";
                break;
            case Markers.RoboHand:
                botomRamp.GetComponentInChildren<Text>().text = "Задайте свой вопрос \nи нажмите на кнопку";
                break;
            case Markers.EnterUrgant:
                botomRamp.GetComponentInChildren<Text>().text = string.Empty;
                break;
            case Markers.BigDataDraveza:
                botomRamp.GetComponentInChildren<Text>().text = string.Empty;
                break;
            case Markers.Laba:
                botomRamp.GetComponentInChildren<Text>().text = string.Empty;
                break;
            case Markers.AlienBlock:
                botomRamp.GetComponentInChildren<Text>().text = string.Empty;
                break;
            case Markers.Kovsh:
                botomRamp.GetComponentInChildren<Text>().text = string.Empty;
                break;
        }
    }

}
