/*
 * Shows the live frequency spectrum of the attached AudioSource as four debug-line plots redrawn
 * each frame, mixing linear and logarithmic scales, after logging the clip's length and sample
 * count at start.
 */
using UnityEngine;
using Melnolix;
using System.IO;

public class AudioTest : MonoBehaviour {

	AudioSource audio;
	/// <summary>
	/// GetSpectrumData needs a power-of-two length from 64 to 8192; these 256 bins are refilled in
	/// place each frame.
	/// </summary>
	float[] spectrum = new float[256];

	public float mFixedDTime = 0.5f;
	public float mHigherLv = 1;

	void WirteToCSV(string content) 
	{
		string path = Application.streamingAssetsPath ;

		StreamWriter sw = new StreamWriter(path + "/Test.csv");
		sw.Write(content);
		sw.Close();
	}

	// Use this for initialization
	void Start () {
	
		audio = GetComponent<AudioSource>();
		
		Debug.Log (" audio.clip.length = " + audio.clip.length);
		Debug.Log (" audio.clip.samples = " + audio.clip.samples);


	}
	
	// Update is called once per frame
	void Update () {
		audio.GetSpectrumData (spectrum, 0, FFTWindow.BlackmanHarris);

		for(int i = 1;i < spectrum.Length-1;++i)
		{
			// z from 0 to 3 keeps the plots apart: red and cyan use the bin index as x, green and
			// yellow its logarithm, and cyan and yellow plot log amplitude.
			Debug.DrawLine(new Vector3(i-1,spectrum[i]+10,0),new Vector3(i,spectrum[i+1]+10,0),Color.red);
			Debug.DrawLine(new Vector3(i-1,Mathf.Log(spectrum[i-1])+10,2),new Vector3(i,Mathf.Log(spectrum[i])+10,2),Color.cyan);
			
			Debug.DrawLine(new Vector3(Mathf.Log(i-1),spectrum[i-1]-10,1),new Vector3(Mathf.Log(i),spectrum[i]-10,1),Color.green);
			Debug.DrawLine(new Vector3(Mathf.Log(i-1),Mathf.Log(spectrum[i-1]),3),new Vector3(Mathf.Log(i),Mathf.Log(spectrum[i]),3),Color.yellow);
		}


	}

}
