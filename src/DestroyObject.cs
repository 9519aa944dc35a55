/*
 * Destroys its own GameObject after the inspector-set number of seconds.
 */
using UnityEngine;
public class DestroyObject : MonoBehaviour {
    public float time;
    void Start () {
        Destroy(gameObject, time);
	}
}
