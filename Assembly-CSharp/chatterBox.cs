/*
 * Plays one randomly picked clip from frases at this object's position on start.
 */
using UnityEngine;

public class chatterBox: MonoBehaviour {
	public AudioClip[] frases;

	public void Start () {
		AudioSource.PlayClipAtPoint(
				frases[Random.Range(0, frases.Length)]
			, transform.position
		);
	}
	
	public void Update () {
	
	}
}
