/*
 * Smooths motion in one of two modes, run from FixedUpdate, Update or LateUpdate as updateTime
 * selects. With camera and target both set, the target is anchored: each step blends between where
 * it would be if carried rigidly by the camera and its world pose at anchoring. In that mode,
 * smoothness 0 follows the camera and 1 holds the pose still. Otherwise this object's pose is
 * blended from its last pose toward target's.
 */
using UnityEngine;

public class SmoothTransform : MonoBehaviour
{

	/// <summary>
	/// The pose after the last step, used as the start of the next blend in the unanchored mode.
	/// </summary>
	protected Quaternion rot;
	protected Vector3 pos;

	public float smoothness = 0.5f;
	public SmoothTransform.UpdateTime updateTime = SmoothTransform.UpdateTime.LATE_UPDATE;
	public bool position = true;
	public bool rotation = true;
	public Transform target;
	public Transform camera;

	/// <summary>
	/// The target's pose relative to the camera, measured again after each step so the next step
	/// follows only camera motion since then.
	/// </summary>
	protected Vector3 targetPositionInCameraSpace;
	protected Quaternion targetRotationInCameraSpace;
	protected Vector3 targetGlobalAnchorPosition;
	protected Quaternion targetGlobalAnchorRotation;

	protected bool anchorInit = false;
	protected Transform _initedCamera;
	protected Transform _initedTarget;
    
    public enum UpdateTime
	{
		FIXED_UPDATE, UPDATE, LATE_UPDATE
	}
	
	void Awake ()
	{
		if( target == null ) 
		{
			target = transform;
		}
		rot = transform.rotation;
		pos = transform.position;
	}
	
	void FixedUpdate ()
	{
		if( updateTime == SmoothTransform.UpdateTime.FIXED_UPDATE ) 
			update();
	}
	
	void Update ()
	{
		if( updateTime == SmoothTransform.UpdateTime.UPDATE ) 
			update();
	}
	
	void LateUpdate ()
	{
		if( updateTime == SmoothTransform.UpdateTime.LATE_UPDATE ) 
			update();
	}

	void update()
	{
		if( camera != null && target != null ) 
		{
			updateTrasformSmoothly( camera, target );
		} 
		else 
		{
			updateTrasformSmoothly();
		}
	}
    
    public void OnDisable() 
	{
        if( anchorInit && camera != null && target != null )
		{
			deinitTargetAnchor( camera, target );
		}
    }
    
	public void deinitTargetAnchor( Transform _camera, Transform _target )
    {
		// The anchoring pose is restored, not the last smoothed pose.
		_target.position = targetGlobalAnchorPosition;
		_target.rotation = targetGlobalAnchorRotation;
		
		targetPositionInCameraSpace = Vector3.zero;
		targetRotationInCameraSpace = Quaternion.identity;

        _initedCamera = null;
        _initedTarget = null;

		anchorInit = false;
    }
	
	public void initTargetAnchor( Transform _camera, Transform _target )
	{
		targetGlobalAnchorPosition = _target.position;
		targetGlobalAnchorRotation = _target.rotation;
		
		targetPositionInCameraSpace = _camera.InverseTransformPoint( targetGlobalAnchorPosition );
		targetRotationInCameraSpace = Quaternion.Inverse( _camera.rotation ) * targetGlobalAnchorRotation;

		_initedCamera = _camera;
		_initedTarget = _target;
		anchorInit = true;
	}
	
	public void updateTrasformSmoothly( Transform _camera, Transform _target )
	{
		// Switching camera or target anchors again at the new target's current pose.
		if( !anchorInit || _camera != _initedCamera || _initedTarget != _target ) 
		{
            Debug.Log("updateTrasformSmoothly -> initTargetAnchor");
			initTargetAnchor( _camera, _target );
		}
		
		smoothness = Mathf.Clamp01 (smoothness);
		
		Vector3 targetPositionFollowingCamera = _camera.TransformPoint( targetPositionInCameraSpace );
		Quaternion targetRotationFollowingCamera = _camera.rotation * targetRotationInCameraSpace;

		if( position )
		{
			// For example, smoothness 0.5 puts the target halfway between the camera-carried point
			// and the anchor point.
			_target.position = Vector3.Lerp( targetPositionFollowingCamera, targetGlobalAnchorPosition, smoothness );
		}

		if( rotation )
		{
			_target.rotation = Quaternion.Slerp( targetRotationFollowingCamera, targetGlobalAnchorRotation, smoothness );
		}
        
		if( position )
		{
			// Because the blended result is stored in camera space, each frame passes on only a
			// share of new camera motion.
			targetPositionInCameraSpace = _camera.InverseTransformPoint( _target.position );
		}
        
		if( rotation )
		{
			targetRotationInCameraSpace = Quaternion.Inverse( _camera.rotation ) * _target.rotation;
		}
	}

	public void updateTrasformSmoothly()
	{
		if( target != null )
		{
			smoothness = Mathf.Clamp01 (smoothness);
		
			if(rotation) 
			{
				// Here the roles flip: smoothness 0 keeps the previous pose and 1 snaps to target.
				transform.rotation = Quaternion.Slerp (rot, target.rotation, smoothness);
			}
			
			if(position) 
			{
				transform.position = Vector3.Lerp (pos, target.position, smoothness);
			}
		
			rot = transform.rotation;
			pos = transform.position;
		}
		else
		{
			smoothness = Mathf.Clamp01 (smoothness);
		
			if(rotation) 
			{
				// With no target, the blend is between the previous and current pose, so changes
				// made to the transform since the last step are only partly applied.
				transform.rotation = Quaternion.Slerp (rot, transform.rotation, smoothness);
			}
			
			if(position) 
			{
				transform.position = Vector3.Lerp (pos, transform.position, smoothness);
			}
		
			rot = transform.rotation;
			pos = transform.position;
		}
	}
}
