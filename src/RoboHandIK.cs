/*
 * Eases a FABRIK arm's IK weight on each CheckRobo call. Outside an animation, the arm reaches for
 * its target only when the camera looks nearly along the robot marker's down axis and the target
 * lies between the outMarker and inMarker distances. In every other case, animation included, the
 * weight eases toward zero at double speed.
 */
using RootMotion.FinalIK;
using Vuforia;
using UnityEngine;

public class RoboHandIK : MonoBehaviour {

    public GameObject inMarker;
    public GameObject outMarker;
    public GameObject RobotMarker;
    public GameObject mShar;
    Quaternion strtRot;

    void Start()
    {
        strtRot = mShar.transform.localRotation;
    }

    public void CheckRobo( bool inAnim, Transform cam )
    {
        if( !inAnim )
        {
            float viewAngle = Vector3.Angle( -RobotMarker.transform.up, cam.forward );
            // Within 20 degrees, the target must be no farther than inMarker and no nearer than
            // outMarker, both measured from this object.
            if( viewAngle > 20f || Vector3.Distance( GetComponent<FABRIK>().solver.target.transform.position, transform.position ) > Vector3.Distance( transform.position, inMarker.transform.position ) || Vector3.Distance( GetComponent<FABRIK>().solver.target.transform.position, transform.position ) < Vector3.Distance( transform.position, outMarker.transform.position ) )
            {
                Debug.Log( "Зашел!" );
                GetComponent<FABRIK>().solver.IKPositionWeight = Mathf.Lerp( GetComponent<FABRIK>().solver.IKPositionWeight, 0f, 2f * Time.deltaTime );
            }
            else
            {
                Debug.Log( "Не зашел" );
                GetComponent<FABRIK>().solver.IKPositionWeight = Mathf.Lerp( GetComponent<FABRIK>().solver.IKPositionWeight, 1f, Time.deltaTime );
                
            }
        }
        else
        {
            GetComponent<FABRIK>().solver.IKPositionWeight = Mathf.Lerp( GetComponent<FABRIK>().solver.IKPositionWeight, 0f, 2f * Time.deltaTime );
            
        }
    }

}
