/*
 * Puts the two corner markers at the screen's left and right edges in world space.
 */
using UnityEngine;

public class Corner : MonoBehaviour {

    public Transform LeftCorner;
    public Transform RightCorner;

    private float PosX;


	// Use this for initialization
	void Start () {
        // Z sets the projection depth in front of the camera.
        Vector3 worldPos = new Vector3(Screen.width, 0, 10);

        PosX = Camera.main.ScreenToWorldPoint(worldPos).x;

        LeftCorner.position = new Vector2(PosX*-1, 0);
        RightCorner.position = new Vector2(PosX , 0);
    }
}
