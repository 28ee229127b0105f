/*
 * Drives an intro page slider. It labels the next button by page, advances or hides the slider,
 * fades the button group between pages and fades in the girl image from page one. If the Vuforia
 * camera is running at start, it is stopped and autofocus callbacks are registered; otherwise the
 * Vuforia content is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class LastMember : MonoBehaviour {
    
	public GameObject camCanv;
	public GameObject startCamera;
	public GameObject startCanvas;
	public Button nextBt;
	public CustomSlider cstSLD;
	public CanvasGroup buttontGroup;
	[SerializeField] float al;

    public Image girl;
    public GameObject vufConten;

    [SerializeField] bool showGirl;
    [SerializeField]float girlAlpha = 0.2f;

	void Start()
	{
        if( CameraDevice.Instance.IsActive() )
        {
            Debug.Log( "Камера" );
            CameraDevice.Instance.Stop();
            showGirl = false;
            // Both callbacks set continuous autofocus, on start and on each resume, and OnDestroy
            // unregisters them.
            VuforiaARController.Instance.RegisterVuforiaStartedCallback( OnVuforiaStarted );
            VuforiaARController.Instance.RegisterOnPauseCallback( OnPaused );
        }
        else
        {
            Debug.Log( "НЕТ!!!" );
            vufConten.SetActive( false );
        }
    }

	public void CheckIndex()
	{
        // pageIndex is fractional while sliding, so the final label appears once past the midpoint
        // into the last page; with 4 pages that is above 2.5.
        if( cstSLD.pageIndex > cstSLD.pages.Length - 1.5f )
            nextBt.GetComponentInChildren<Text>().text = "Приступить";
        else
            nextBt.GetComponentInChildren<Text>().text = "Далее";

        if( cstSLD.pageIndex == 1f )
        {
            if( !showGirl )
            {
                showGirl = true;
            }
        }
        else if( showGirl && cstSLD.pageIndex == 0f )
        {
            showGirl = false;
        }
    }

	public void GoNextPage()
	{
		// On the last page the button hides the slider instead of advancing.
		if( cstSLD.pageIndex < cstSLD.pages.Length - 1 ) 
		{
			cstSLD.gotoNextPage();
		}
		else
		{
			cstSLD.hide();
		}
	}

	public void ButtonFade( int pageIndex )
	{
		float currentVal = pageIndex - cstSLD.pageIndex;
		if( currentVal >= 0 && currentVal <= 1f )
		{
			// Alpha is twice the distance from the midpoint between two pages, so it is 1 on a
			// page and 0 halfway: pageIndex 2 with cstSLD.pageIndex 1.5 gives |2 - 2| * 2 = 0.
			buttontGroup.alpha = Mathf.Lerp( 0f, 1f, Mathf.Abs( pageIndex - (cstSLD.pageIndex + 0.5f) ) * 2f );
		}
	}

    private void Update()
    {
        if( showGirl && girlAlpha != 1f )
        {
            // Each frame closes a share of the remaining gap scaled by frame time, so the fade
            // slows as it nears full opacity.
            girlAlpha = Mathf.Lerp( girlAlpha, 1f, Time.deltaTime * 3f );
            girl.color = new Color( 255, 255, 255, girlAlpha );
        }
        else if( !showGirl && girlAlpha != 0.2f)
        {
            girlAlpha = 0.2f;
            girl.color = new Color( 255, 255, 255, girlAlpha );
        }

        al = girl.color.a;
    }

    private void OnVuforiaStarted()
    {
        CameraDevice.Instance.SetFocusMode( CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO );
    }

    private void OnPaused( bool paused )
    {
        if( !paused ) // resumed
        {
            CameraDevice.Instance.SetFocusMode( CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO );
        }
    }

    private void OnDestroy()
    {
        VuforiaARController.Instance.UnregisterVuforiaStartedCallback( OnVuforiaStarted );
        VuforiaARController.Instance.UnregisterOnPauseCallback( OnPaused );
    }


}
