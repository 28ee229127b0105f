/*
 * Switches between three canvases, Start, Scan and FIO, by showing or hiding their game objects,
 * and starts or stops the Vuforia camera. A screen can be picked by enum or by name. Opening one
 * screen leaves the others as they are, so callers pair OpenScreen with CloseScreen, as
 * FirstScanOpen does.
 */
using UnityEngine;
using Vuforia;

public class MainCanvasScript : MonoBehaviour {

    public Canvas startCanvas;
    public Canvas scanCanvas;
    public Canvas fioCanvas;
    public Camera vufCam;
    int clicksCount;

    public enum Screens
    {
        Start,
        Scan,
        FIO
    }

    public void OpenScreen( Screens screen )
    {
        Debug.Log( "OpenScreen" + screen );
        switch( screen )
        {
            case Screens.Start: startCanvas.gameObject.SetActive( true ); break;
            case Screens.Scan: scanCanvas.gameObject.SetActive( true ); break;
            case Screens.FIO: fioCanvas.gameObject.SetActive( true ); break;
        }
    }

    /// <summary>
    /// Names must match exactly, case included; an unknown name is only logged.
    /// </summary>
    public void OpenScreen( string screen )
    {
        switch( screen )
        {
            case "Start": OpenScreen( Screens.Start ); break;
            case "Scan": OpenScreen( Screens.Scan ); break;
            case "FIO": OpenScreen( Screens.FIO ); break;
            default: Debug.Log( "Неверная строка в параметре OpenScreen:" + screen ); break;
        }
    }

    public void CloseScreen( Screens screen )
    {
        Debug.Log( "CloseScreen" + screen );
        switch( screen )
        {
            case Screens.Start: startCanvas.gameObject.SetActive( false ); break;
            case Screens.Scan: scanCanvas.gameObject.SetActive( false ); break;
            case Screens.FIO: fioCanvas.gameObject.SetActive( false ); break;
        }
    }

    /// <summary>
    /// Unlike OpenScreen, this overload ignores an unknown name without logging it.
    /// </summary>
    public void CloseScreen( string screen )
    {
        switch( screen )
        {
            case "Start": CloseScreen( Screens.Start ); break;
            case "Scan": CloseScreen( Screens.Scan ); break;
            case "FIO": CloseScreen( Screens.FIO ); break;
        }
    }

    public void ScanCameraSet( bool active )
    {
        if( active )
            CameraDevice.Instance.Start();
        else
            CameraDevice.Instance.Stop();
    }

    public void SecretButtonClicks()
    {
        Debug.Log( "SecretButton:" + clicksCount );
        clicksCount += 1;
        // clicksCount has no timeout, so five clicks spread over any length of time open the FIO
        // screen, and the count then restarts at zero.
        if( clicksCount >= 5 )
        {
            OpenScreen( Screens.FIO );
            clicksCount = 0;
        }
    }

    /// <summary>
    /// Called when the intro slider has hidden: the Start screen gives way to scanning.
    /// </summary>
    public void FirstScanOpen()
    {
        CloseScreen( Screens.Start );
        OpenScreen( Screens.Scan );
        // The device camera is turned on as part of entering Scan.
        ScanCameraSet( true );
    }

}
