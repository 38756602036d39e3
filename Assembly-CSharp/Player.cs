/*
 * Drives the player model's animation, sounds, pickups and bow from static flags and collisions.
 * PlayerMovement and Arrow raise goJump, goLeft, goRight and arrowHit, and Update turns each into
 * one animator trigger or sound and then clears it. Collisions ask Game to offer a continue when
 * an Enemy is ahead, and add persisted diamonds and score for gems. OnGUI draws the arrow counter
 * and fire button, scaled from a 1024x768 layout.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public GameObject preLaser;
    public GameObject arrow;
    public GUIStyle fireBow;
    public GUIStyle font;
    public static bool goJump;
    public static bool goLeft;
    public static bool goRight;
    public static bool arrowHit;
    private Animator anim;
    public AudioClip jump;
    public AudioClip coin;
    public AudioClip arrowShot;
    public AudioClip arrowHitSound;
    private float jumpTimer;
    private bool jumping;
    private float arrows;
	void Start () {
        goJump = false;
        goLeft = false;
        goRight = false;
        jumping = false;
        jumpTimer = 0;
        anim = GetComponent<Animator>();
        arrows = 10;
	}
    void Update()
    {
        // Pins the model to a fixed local offset every frame, undoing any drift from animation or
        // collisions.
        transform.localPosition = new Vector3(0, -0.5f, 0);
        if (goJump)
        {
            anim.SetTrigger("Jump");
            jumping = true;
            goJump = false;
        }
        if (jumping)
        {
            // The jump clip plays 1.25 s after the Jump trigger, not at takeoff.
            jumpTimer += Time.deltaTime;
            if (jumpTimer > 1.25)
            {
                audio.PlayOneShot(jump);
                jumpTimer = 0;
                jumping = false;
            }
        }
        if (goLeft)
        {
            anim.SetTrigger("SideLeft");
            goLeft = false;
        }
        if (goRight)
        {
            anim.SetTrigger("SideRight");
            goRight = false;
        }
        if (arrowHit)
        {
            audio.PlayOneShot(arrowHitSound);
            arrowHit = false;
        }
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            // Only an Enemy ahead on z counts, and only while alive, so one already passed does
            // not raise the continue prompt.
            if (col.gameObject.transform.position.z > transform.position.z && !Game.dead)
            {
                Game.askToContinue = true;
            }
        }
        if (col.gameObject.tag == "Diamond")
        {
            // Diamonds persist across sessions; an Emerald gives three diamonds and 15 points,
            // against one and 5 here.
            PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 1);
            Game.score += 5;
            audio.PlayOneShot(coin);
            Destroy(col.gameObject);
        }
        if (col.gameObject.tag == "Emerald")
        {
            PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 3);
            Game.score += 15;
            audio.PlayOneShot(coin);
            Destroy(col.gameObject);
        }
    }
    void OnGUI()
    {
        float width = 1024;
        float height = 768;
        // Example: a 2048x1536 screen gives ratio (2,2), so the whole 1024x768 layout doubles.
        Vector2 ratio = new Vector2(Screen.width / width, Screen.height / height);
        Matrix4x4 guiMatrix = Matrix4x4.identity;
        guiMatrix.SetTRS(new Vector3(1, 1, 1), Quaternion.identity, new Vector3(ratio.x, ratio.y, 1));
        GUI.matrix = guiMatrix;
        if (PlayerPrefs.GetInt("Bow") == 1 && !Game.askToContinue && !Game.dead)
        {
            // The label's 200x100 box is centered at (896, 637.44) in layout units.
            GUI.Label(new Rect(width * 0.875f - 100f, height * 0.83f - 50f, 200, 100), "ARROWS: " + arrows, font);
            if (GUI.Button(new Rect(width * 0.75f, height * 0.85f, width * 0.25f, height * 0.075f), string.Empty, fireBow))
            { 
                if (arrows > 0)
                {
                    arrows--;
                    audio.PlayOneShot(arrowShot);
                    Instantiate(arrow, new Vector3(transform.position.x, 0, transform.position.z + 5), Quaternion.identity);
                    Instantiate(preLaser, new Vector3(transform.position.x, 0, transform.position.z + 5), Quaternion.identity);
                }
            }
        }
        GUI.matrix = Matrix4x4.identity;
    }
}
