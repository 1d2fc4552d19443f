using UnityEngine;
using Melnolix;
public class StartScene : MonoBehaviour {
    
	// Use this for initialization
    void Start()
    {
        // Kept across scene loads before "Racer" is loaded.
        DontDestroyOnLoad(this);
        LoadingScene.Inst.LoadSync("Racer", null, null);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
