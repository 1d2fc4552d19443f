/*
 * Runs a countdown of calmMax seconds and shows it as minutes and seconds on a child Text. The
 * remaining seconds are kept in PlayerPrefs so the countdown carries on after a restart. Start
 * restores the saved value, then Update counts down and saves each whole-second drop. At zero it
 * clears the text and passes false to Utility.SetBtnGray.
 */
using UnityEngine;
using UnityEngine.UI;
using Melnolix;

public class CalmDownAdv : MonoBehaviour {
    public int calmdown = 0;
    public int calmMax = 300;
    private float deltaTime = 0;
    Text mTextCalmDown = null;
    private string calmkey = "calmkey";
    public int mPreTime = 0;
    public bool CalmDown { set; get; }
    // Use this for initialization
    void Start () {
        CalmDown = true;
	    // ChangeGray and UpdateCalmDown write to this Text, so it must be found before
	    // CalmDownPrefs and ChangeGray run.
	    mTextCalmDown = Utility.Control("Text", this.gameObject).GetComponent<Text>();

        CalmDownPrefs();
        ChangeGray(CalmDown);
    }

    void CalmDownPrefs()
    {
        // On the first run the inspector value of calmdown is stored. With the default of 0, the
        // countdown starts already finished.
        if (PlayerPrefs.HasKey(calmkey) == true)
        {
            calmdown = PlayerPrefs.GetInt(calmkey);
        }
        else
        {
            PlayerPrefs.SetInt(calmkey, calmdown);
        }
        mPreTime = calmdown;
        // Turns the saved remaining seconds back into elapsed time, so Update continues from
        // there. For example, saved 120 with calmMax 300 gives deltaTime 180 and calmdown 120. A
        // finished countdown starts the next from zero.
        deltaTime = calmMax - calmdown;

        if (calmdown <= 0)
        {
            deltaTime = 0;
            CalmDown = false;
        }
        else
        {
            CalmDown = true;
        }
    }
    // Update is called once per frame
    void Update () {

        if (CalmDown)
        {
            deltaTime += Time.deltaTime;
            // The cast truncates the elapsed time, so 180.7 elapsed seconds with calmMax 300 gives
            // 120.
            calmdown =  calmMax - (int)deltaTime;
            if (calmdown <= 0)
            {
                deltaTime = 0;
                mPreTime = calmdown;
                CalmDown = false;
                ChangeGray(CalmDown);
            }
            else
            {
                // Saves only when the whole-second value drops, such as from 179 to 178, not on
                // every frame.
                if (mPreTime > calmdown)
                {
                    PlayerPrefs.SetInt(calmkey, calmdown);
                    mPreTime = calmdown;
                }
                UpdateCalmDown();
            }
        }
        
    }

    void UpdateCalmDown()
    {
        mTextCalmDown.text = StringFormat();
    }
    void ChangeGray(bool bGray)
    {
        Utility.SetBtnGray(this.gameObject, bGray);
        if (bGray)
        {
            mTextCalmDown.text = StringFormat();
        }
        else
        {
            mTextCalmDown.text = string.Empty;
        }

    }
 
    string StringFormat()
    {
        // The seconds are not zero-padded, so 125 is shown as "2:5".
        int minute = (int)(calmdown / 60.0f);
        int sec = (int)(calmdown % 60.0f);
        return minute.ToString() + ":" + sec.ToString();
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt(calmkey, calmdown);
    }
}
