using UnityEngine;

using UnityEngine.UI;

public class UGUITest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Button myButton = transform.gameObject.GetComponent<Button>();

		if (myButton != null)
		{
			// Clears every listener, inspector ones included, so TestClick is the only handler.
			myButton.onClick.RemoveAllListeners();
			myButton.onClick.AddListener(TestClick);

		}
	}

	public void TestClick() 
	{

	}

	// Update is called once per frame
	void Update () {
	
	}
}
