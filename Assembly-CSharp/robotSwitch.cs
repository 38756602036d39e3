/*
 * Applies the equipped robot skin by swapping the textures on the robot's three materials and on
 * the board, and by tinting the board light. Start turns persisted equip keys into four static
 * flags, and Update reapplies the matching textures every frame. Because the flags are static,
 * they keep their values across scene loads when no key is set.
 */
using UnityEngine;

public class robotSwitch : MonoBehaviour {

    public GameObject board;
    public GameObject robot;
    public Texture normalRobotTexture;
    public Texture normalBoardTexture;

    /// <summary>
    /// When any equip key is set, Start leaves exactly one of these true; otherwise they keep their
    /// earlier values.
    /// </summary>
    public static bool camo = false;
    public static bool ninja = false;
    public static bool green = false;
    public static bool frost = false;

    public Texture camoBardTexture;
    public Texture camoFaceTexture;
    public Texture camoRobotTexture;

    public Texture ninjaBoardTexture;
    public Texture ninjaFaceTexture;
    public Texture ninjaRobotTexture;

    public Texture greenBoardTexture;
    public Texture greenFaceTexture;
    public Texture greenRobotTexture;

    public Texture frostBoardTexture;
    public Texture frostFaceTexture;
    public Texture frostRobotTexture;

    public Light boardLight;

	void Start () 
    {
        // Later checks override earlier ones, so with several keys set the priority is GreenEnder,
        // StreetFighter, Ninja, then Camo.
        if (PlayerPrefs.GetInt("CamoBotEquiped") == 1)
        {
            camo = true;
            ninja = false;
            green = false;
            frost = false;
        }
        if (PlayerPrefs.GetInt("NinjaEquiped") == 1)
        {
            camo = false;
            ninja = true;
            green = false;
            frost = false;
        }
        // The StreetFighterEquiped key selects the frost skin.
        if (PlayerPrefs.GetInt("StreetFighterEquiped") == 1)
        {
            camo = false;
            ninja = false;
            green = false;
            frost = true;
        }
        if (PlayerPrefs.GetInt("GreenEnderEquiped") == 1)
        {
            camo = false;
            ninja = false;
            green = true;
            frost = false;
        }
	}   
	/// <summary>
	/// With every flag false, the materials and light keep whatever they already had.
	/// </summary>
	void Update ()
    {
        if (camo)
        {
            // Slots 0 and 2 take the body texture and slot 1 the face; with fewer than three
            // materials this indexing throws.
            robot.GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture = camoRobotTexture;
            robot.GetComponent<SkinnedMeshRenderer>().materials[1].mainTexture = camoFaceTexture;
            robot.GetComponent<SkinnedMeshRenderer>().materials[2].mainTexture = camoRobotTexture;
            // Camo and green both use a green board light.
            boardLight.color = Color.green;
            board.renderer.material.mainTexture = camoBardTexture;
        }
        if (ninja)
        {
            robot.GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture = ninjaRobotTexture;
            robot.GetComponent<SkinnedMeshRenderer>().materials[1].mainTexture = ninjaFaceTexture;
            robot.GetComponent<SkinnedMeshRenderer>().materials[2].mainTexture = ninjaRobotTexture;
            board.renderer.material.mainTexture = ninjaBoardTexture;
            boardLight.color = Color.yellow;
        }
        if (green)
        {
            robot.GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture = greenRobotTexture;
            robot.GetComponent<SkinnedMeshRenderer>().materials[1].mainTexture = greenFaceTexture;
            robot.GetComponent<SkinnedMeshRenderer>().materials[2].mainTexture = greenRobotTexture;
            board.renderer.material.mainTexture = greenBoardTexture;
            boardLight.color = Color.green;
        }
        // The blocks are not exclusive; if several flags were true, frost, applied last, would
        // win.
        if (frost)
        {
            robot.GetComponent<SkinnedMeshRenderer>().materials[0].mainTexture = frostRobotTexture;
            robot.GetComponent<SkinnedMeshRenderer>().materials[1].mainTexture = frostFaceTexture;
            robot.GetComponent<SkinnedMeshRenderer>().materials[2].mainTexture = frostRobotTexture;
            board.renderer.material.mainTexture = frostBoardTexture;
            boardLight.color = Color.blue;
        }
    }
}
