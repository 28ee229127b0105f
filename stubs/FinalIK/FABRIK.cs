// Stand-in for Final IK (RootMotion.FinalIK): FABRIK holds its solver's target and position
// weight; no bones are solved.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FABRIK : MonoBehaviour
    {
        public IKSolverFABRIK solver = new IKSolverFABRIK();
    }

    public class IKSolverFABRIK
    {
        public Transform target;
        public float IKPositionWeight = 1f;
    }
}
