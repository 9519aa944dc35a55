/*
 * Destroys objects tagged monsterAttack or gold when they enter this trigger; other tags are
 * ignored.
 */
using UnityEngine;

public class DeadLine : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        switch (col.tag)
        {
            case "monsterAttack":
            case "gold":
                Destroy(col.gameObject);
                break;
        }
    }
}
