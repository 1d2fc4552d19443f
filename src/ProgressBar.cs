/*
 * Moves a bar image and an arrow marker along x in proportion to a 0-to-1 fraction of the bar's
 * width, which is read once in Start. setPercent places both at once. setPercentSmooth places only
 * the arrow and sets a target that Update eases the bar toward when ProgMod is Smooth.
 */
using Melnolix;

using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {



    public GameObject goProgreesBar;
    public GameObject goArraw;
    public GameObject goText;
    float width;

    public Mode ProgMod = Mode.Normal;

    public enum Mode {
        Normal = 0,
        Smooth = 1,
    }

    Vector3 vCurPos = Vector3.zero;
    Vector3 vOriginPos = Vector3.zero;
    Vector3 vDstPos = Vector3.zero;

	// Use this for initialization
	void Start () {
        width = goProgreesBar.GetComponent<RawImage>().rectTransform.rect.width;
        vOriginPos = goProgreesBar.transform.localPosition;
        vOriginPos.x = -width;
        vCurPos = vOriginPos;
	}

    public void setPercent(float per)
    {
        if (per > 1.0f)
            per = 1.0f;

        if (per < 0.0f)
            per = 0.0f;

        // After clamping, width 400 and per 0.25 give x = 100 for both bar and arrow, and the
        // bar's y and z are reset to 0.
        float posX = Mathf.Abs(width) * per;
        float arrowX = Mathf.Abs(width) * per;
        // update current pos
        vCurPos = goProgreesBar.transform.localPosition;
        // set new position
        vDstPos = new Vector3(posX, 0, 0);

        Vector3 tmp = goArraw.transform.localPosition;
        tmp.x = arrowX;
        goArraw.transform.localPosition = tmp;

        goProgreesBar.transform.localPosition = vDstPos;
    }

    public void setPercentSmooth(float per) 
    {
        if (per > 1.0f)
            per = 1.0f;

        if (per < 0.0f)
            per = 0.0f;

        float posX = Mathf.Abs(width) * per;
        float arrowX = Mathf.Abs(width) * per;
        // update current pos
        vCurPos = goProgreesBar.transform.localPosition;
        // set new position
        vDstPos = new Vector3(posX, 0, 0);

        Vector3 tmp = goArraw.transform.localPosition;
        tmp.x = arrowX;
        goArraw.transform.localPosition = tmp;
    }
	
    
	// Update is called once per frame
	void Update () {

        if (ProgMod == Mode.Smooth)
        {
            // Closes 30% of the remaining gap per frame, so 100 units become 70 and then 49, and
            // the easing speed depends on frame rate.
            vCurPos = Vector3.Lerp(vCurPos , vDstPos ,0.3f);
            goProgreesBar.transform.localPosition = vCurPos;
        }
	}

}
