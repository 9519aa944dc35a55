using UnityEngine;

/// <summary>
/// Unity sends OnTriggerEnter2D only when a trigger collider and a Rigidbody2D are involved.
/// </summary>
public class throwSoldierBomb : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 炸弹进入触发器
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    { 
        
    }
}
