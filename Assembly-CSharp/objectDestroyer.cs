/*
 * Destroys any object tagged Enemy that enters this object's trigger.
 */
using UnityEngine;

public class objectDestroyer: MonoBehaviour {
	public void Start () {
	
	}

	public void OnTriggerEnter(Collider col) {
		if( col.collider.tag == "Enemy" )
			GameObject.Destroy(col.gameObject);
	}
}
