using UnityEngine;

public class DestroyEffect : MonoBehaviour {
    public float time = 0.0f;

	// Use this for initialization
	void Start () {
        // A time of 0 destroys the object at the end of the current frame.
        Destroy(this.gameObject, time);        
	}
}
