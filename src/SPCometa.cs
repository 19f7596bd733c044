/*
 * Component whose Start and Update are empty, giving it no behaviour.
 */
using UnityEngine;

public class SPCometa : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
