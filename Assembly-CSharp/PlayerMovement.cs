/*
 * Runs the player forward at a steadily rising speed, eases it toward one of three lanes, and
 * keeps the main camera 7 units behind. A mouse swipe, measured from press to release, picks a new
 * lane or starts a jump, and the choice reaches Player through its static flags. Nothing moves
 * once Game.dead is set.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour 
{
    public float speed;
    private bool jumping;
    private float deltaX;
    private float deltaY;
    private float originX;
    private float originY;
    private float x;
    public AudioClip jumpSound;
    public AudioClip side;
    void Start()
    {
        speed = 25f;
        x = 0;
        Physics.gravity = new Vector3(0, -20, 0);
    }
    void Update ()
    {
        if (!Game.dead)
        {
            // Speed grows 0.2 per second, so from 25 it reaches 37 after a minute.
            speed += 0.2f * Time.deltaTime;  
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(x, transform.position.y, transform.position.z), 5f * Time.deltaTime);
            transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, transform.position.z - 7f);
            if (jumping)
            {
                Player.goJump = true;
                jumping = false;
                // The jump request is handed to Player the frame after the swipe, and the jump
                // clip waits half a second.
                Invoke("callSound", 0.5f);
            }
            if (Input.GetMouseButtonDown(0))
            {
                originX = Input.mousePosition.x;
                originY = Input.mousePosition.y;
            }
            if (Input.GetMouseButton(0))
            {
                deltaX = Input.mousePosition.x - originX;
                deltaY = Input.mousePosition.y - originY;
            }
            if (Input.GetMouseButtonUp(0))
            {            
                deltaX = Input.mousePosition.x - originX;
                deltaY = Input.mousePosition.y - originY;
                // A swipe is horizontal only when its x change strictly exceeds its y change; a
                // tie does nothing.
                if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
                {
                    if (deltaX > 0)
                    {
                        // Lanes sit at -1.5, 0 and 1.5, which RoundToInt maps to -2, 0 and 2, so a
                        // right swipe from the right lane or mid-move keeps the target.
                        if (Mathf.RoundToInt(transform.position.x) == 0)
                        {
                            x = 1.5f;
                            Player.goRight = true;
                        }
                        else if (Mathf.RoundToInt(transform.position.x) == -2)
                        {
                            x = 0f;
                            Player.goRight = true;
                        }
                    }
                    else if (deltaX < 0)
                    {
                        if (Mathf.RoundToInt(transform.position.x) == 0)
                        {
                            x = -1.5f;
                            Player.goLeft = true;
                        }
                        else if (Mathf.RoundToInt(transform.position.x) == 2)
                        {
                            x = 0f;
                            Player.goLeft = true;
                        }
                    }
                    // The side clip plays for any horizontal swipe, even one that changes no lane.
                    audio.PlayOneShot(side);
                } 
                // Downward vertical swipes are ignored.
                if (Mathf.Abs(deltaX) < Mathf.Abs(deltaY) && !jumping && deltaY > 0)
                {
                    jumping = true;
                }
                deltaX = 0;
                deltaY = 0;
            }
        }
    }
    void callSound()
    {
        AudioSource.PlayClipAtPoint(jumpSound, transform.position);
    }
}
