using UnityEngine;

public class chatterBox: MonoBehaviour {
	#pragma warning disable 414
	public AudioClip[] frases;
	#pragma warning restore 414

	public void Start () {
		AudioSource.PlayClipAtPoint(
				frases[Random.Range(0, frases.Length)]
			, transform.position
		);
	}
	
	public void Update () {
	
	}
}
