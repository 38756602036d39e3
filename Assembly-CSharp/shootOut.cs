/*
 * Pushes this object's rigidbody up and forward once, when it starts.
 */
using UnityEngine;

public class shootOut: MonoBehaviour {
	public void Start () {
		gameObject.rigidbody.AddForce(Vector3.up * 20000);
		gameObject.rigidbody.AddForce(Vector3.forward * 15000);
	}
	
	public void Update () {
	
	}
}
