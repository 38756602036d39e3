/*
 * Flies the arrow forward 75 units a second; hitting an Enemy destroys both and sets
 * Player.arrowHit for the hit sound.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	void Start () {
		transform.Rotate(-90f, 0, 0);
	}
	void Update () {
        transform.Translate(new Vector3(0, 0, 75*Time.deltaTime));
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            Player.arrowHit = true;
            Destroy(col.gameObject);
            Destroy(gameObject);
        }
    }
}
