/*
 * Declares two serializable enums that name four biped limb chains and nine body effectors.
 */
using UnityEngine;

namespace RootMotion.FinalIK
{

	[System.Serializable]
	public enum FullBodyBipedChain { LeftArm, RightArm, LeftLeg, RightLeg }

	[System.Serializable]
	public enum FullBodyBipedEffector { Body, LeftShoulder, RightShoulder, LeftThigh, RightThigh, LeftHand, RightHand, LeftFoot, RightFoot }
}
