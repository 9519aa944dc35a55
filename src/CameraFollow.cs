using UnityEngine;
public class CameraFollow : MonoBehaviour {
    Transform trans;                                        //the camera transform.
    Transform thePlayer;                                    //the player transform.
    Vector3 targetPos;                            

    public Vector3 offset=new Vector3(0f,0f,-10f);			//offset from player position.
    public float smoothTime=0.15f;                          //the time damp.
    Vector3 cameraVelocity = Vector3.zero;                  //camera speed.

    void Start () {
        trans = transform;
       
        thePlayer = LevelManager.Instance.TheHero;//find the player.

        // Starts at y -3 so the first frames ease toward the hero rather than snapping; z -10
        // matches the default offset.
        trans.position =new  Vector3(0, -3f, -10); //original position.
    }
	
	void Update () {        
        // Only the hero's height is tracked; x stays 0, so sideways movement never pans the
        // camera.
        targetPos = new Vector3(0, thePlayer.transform.position.y, 0);//get the player targetPos.
        // SmoothDamp keeps cameraVelocity between frames; it must persist, or the damping restarts
        // each frame and jerks.
        trans.position = Vector3.SmoothDamp(trans.position, targetPos + offset, ref cameraVelocity, smoothTime);//camera follow.
	}
}
