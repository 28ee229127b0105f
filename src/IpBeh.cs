/*
 * Keeps a server address, which is loaded from PlayerPrefs at start and saved only when
 * SaveIpadress runs. SendData starts the SendUp coroutine, which posts a name and email as a form
 * and reports the outcome to the FioCanvasScripts on fioCanvas. Five SecretButt presses, each
 * within three seconds of the last, show fioCanvas and stop the Vuforia camera.
 */
using System.Collections;
using Vuforia;
using UnityEngine;

public class IpBeh : MonoBehaviour
{
    string ipAdress;
    int counter;
    float timerButt;
    public Canvas fioCanvas;

    void Start()
    {
        timerButt = 3f;
        counter = 0;

        if( PlayerPrefs.HasKey( "ipadress" ) && !string.IsNullOrEmpty( PlayerPrefs.GetString( "ipadress" ) ) )
        {
            ipAdress = PlayerPrefs.GetString( "ipadress" );
        }
    }

    void Update()
    {
        // A press sequence is dropped after three seconds with no press, and the timer runs only
        // while counter is nonzero.
        if( counter != 0 && timerButt <= 0f )
            counter = 0;
        else if( counter != 0 && timerButt > 0f )
            timerButt -= Time.deltaTime;
    }

    public void SetIp( string ip )
    {
        ipAdress = ip;
    }

    public string GetIp()
    {
        return ipAdress;
    }

    public void SecretButt()
    {
        counter += 1;
        timerButt = 3f;

        // Only the fifth press acts; a sixth press before the reset makes counter 6 and does
        // nothing.
        if( counter == 5 )
        {
            Debug.Log( "Секретка" );
            fioCanvas.gameObject.SetActive( true );
            CameraDevice.Instance.Stop();
        }
    }

    public void DebugSecretButt()
    {
        fioCanvas.gameObject.SetActive( true );
        CameraDevice.Instance.Stop();
    }

    public void SendData( string fio, string email )
    {
        StartCoroutine( SendUp( fio, email ) );
    }

    IEnumerator SendUp( string fio, string email )
    {
        if( !string.IsNullOrEmpty( ipAdress ) )
        {
            WWWForm form = new WWWForm();
            form.AddField( "name", fio );
            form.AddField( "email", email );

            WWW ipWWW = new WWW( "http://" + ipAdress, form );
            while( !ipWWW.isDone )
            {
                // An error ends the wait early, so failure is reported without waiting for isDone.
                if( !string.IsNullOrEmpty( ipWWW.error ) ) break;
                yield return null;
            }

            if( !string.IsNullOrEmpty( ipWWW.error ) )
            {
                fioCanvas.GetComponent<FioCanvasScripts>().SendResult( false );
            }
            else
            {
                fioCanvas.GetComponent<FioCanvasScripts>().SendResult( true );
            }
            ipWWW.Dispose();
        }
        else
        {
            // With no address, nothing is sent and failure is reported at once.
            fioCanvas.GetComponent<FioCanvasScripts>().SendResult( false );
        }
    }

    public void SaveIpadress()
    {
        PlayerPrefs.SetString( "ipadress", ipAdress );
        PlayerPrefs.Save();
    }
}
