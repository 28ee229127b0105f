/*
 * Stops a CanvasGroup's controls from reacting once a single touch, or the left mouse button in
 * the editor, drags farther than a fraction of the shorter screen side. A drag turns off
 * interactable, or blocksRaycasts when useInteractableNotBlockraycast is false. After release, a
 * delayed Invoke restores the group after timeToUnlock seconds, and disabling restores it at once.
 */
using UnityEngine;

public class SmartBlockTuches : MonoBehaviour {

	public float maxDistanceToBlockWNorm = 0.01f;
	public float timeToUnlock = 0.1f;
	public bool inputWasDetected = false;
	public bool useInteractableNotBlockraycast = true;

	Vector2 inputWasDetectedPosition;

	[Tooltip("auto initialized")]
	public CanvasGroup group;

	void Start () {
		if( group == null ) 
		{
			group = GetComponent<CanvasGroup>();
		}
	}
	
	void Update () {
		updateInput ();
	}

	public void OnDisable()
	{
		// Once disabled, Update can no longer release the lock, so the group is unlocked here.
		unlockGroup ();
	}

	public void updateInput()
	{
		if( Application.isEditor )
		{
			
			if( Input.GetMouseButton( 0 ) )
			{
				if( !inputWasDetected )
				{
					// A new press cancels any unlock still pending from the last release, so the
					// group stays locked through a quick re-touch.
					CancelInvoke( "unlockGroup" );
					inputWasDetectedPosition = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
				}
				
				inputWasDetected = true;
				
				Vector2 dif = inputWasDetectedPosition - new Vector2( Input.mousePosition.x, Input.mousePosition.y );
				// For example, 0.01 on a 1080×1920 screen allows 10.8 pixels of movement.
				float maxD = maxDistanceToBlockWNorm * Mathf.Min( Screen.width, Screen.height );
				if( dif.magnitude > maxD )
				{
					lockGroup();
				}
			}
			else if( inputWasDetected )
			{
				inputWasDetected = false;
				
				CancelInvoke( "unlockGroup" );
				
				if( timeToUnlock > 0f )
				{
					Invoke( "unlockGroup", timeToUnlock );
				}
				else
				{
					unlockGroup();
				}
			}
			return;
		}
		
		// Two or more touches count as a release, the same as no touch.
		if( Input.touchCount == 1 )
		{
			Touch touch = Input.GetTouch (0);
			if( !inputWasDetected )
			{
				inputWasDetectedPosition = touch.position;
				CancelInvoke( "unlockGroup" );
			}
			
			inputWasDetected = true;
			
			Vector2 dif = inputWasDetectedPosition - touch.position;
			float maxD = maxDistanceToBlockWNorm * Mathf.Min( Screen.width, Screen.height );
			if( dif.magnitude > maxD )
			{
				lockGroup();
			}
		}
		else if( inputWasDetected )
		{
			inputWasDetected = false;
			
			CancelInvoke( "unlockGroup" );
			
			if( timeToUnlock > 0f )
			{
				Invoke( "unlockGroup", timeToUnlock );
			}
			else
			{
				unlockGroup();
			}
		}
	}
	
	public void lockGroup()
	{
		if( group == null )
		{
			Debug.Log( name + " canvasGroup is null");
			return;
		}
		
		if( useInteractableNotBlockraycast )
		{
			// lockGroup and unlockGroup return early when the group is already in the wanted
			// state.
			if( !group.interactable ) return;
			
			group.interactable = false;
		}
		else
		{
			if( !group.blocksRaycasts ) return;
			
			group.blocksRaycasts = false;
		}
	}
	
	public void unlockGroup()
	{
		if( group == null )
		{
			Debug.Log( name + " canvasGroup is null");
			return;
		}
		
		if( useInteractableNotBlockraycast )
		{
			if( group.interactable ) return;
			
			group.interactable = true;
		}
		else
		{
			if( group.blocksRaycasts ) return;
			
			group.blocksRaycasts = true;
		}
	}

}
