/*
 * Runs a clickable UI tile for one PlayerCom.Clr value with an unlock price. Start fetches the
 * price text through Utility.Control when goText is unassigned, registers the click handler and
 * tweens the scale to one after delaydt. A click while inactive calls UnLock, which sets the
 * active flag and hides the price text, and later clicks do nothing.
 */
using Melnolix;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


using DG.Tweening;


public class ClrUnit : MonoBehaviour
{


    public GameObject goText;
    public PlayerCom.Clr clrIndex;

    public float scaledt;
    public float delaydt;

    private RawImage rawImage;
    private Text price;

    private bool bActive;
    private int unLockPrice;

    void Start()
    {
        if (goText == null)
        {
            goText = Utility.Control("Price", gameObject);
        }

        EventReg(); // UI

        // scale action 
        transform.DOScale(Vector3.one, scaledt).SetDelay(delaydt);
        rawImage = gameObject.GetComponent<RawImage>();
        price = goText.GetComponent<Text>();

        bActive = false;
    }

    public void ScaleAnima() 
    {
        // Restart replays the tween from its beginning, so the scale-in can be shown again.
        transform.DOScale(Vector3.one, scaledt).SetDelay(delaydt).Restart();
    }


    public void Init(PlayerCom.Clr clrInd, int price)
    {
        clrIndex = clrInd;
        unLockPrice = price;
    }

    void EventReg()
    {
        UIEvent.Inst.RegClick(gameObject, OnClickClrUnit);
    }

    void OnClickClrUnit(BaseEventData arg0)
    {
        if (bActive)
        {
        }
        else
        {
            UnLock();

        }

    }

    void deleHttpRequestCallBack(WWW wwwReq)
    {
        UnLock();
    }

    public void RenderCar()
    {

    }

    public void UnLock()
    {
        bActive = true;
        goText.SetActive(false);
    }

}
