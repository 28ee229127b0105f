/*
 * Empty MonoBehaviour: its Start and Update methods do nothing.
 */
using UnityEngine;

public class BarsSwim : MonoBehaviour {
	


	void Start () {
	
	}
	

	void Update () {
		
	}
}
