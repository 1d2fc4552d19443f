/*
 * Drives a carousel of cars. MoveLeft and MoveRight step mCurIndex within 0 to mMaxIndex-1 and
 * slide goAnimaRoot 6 units over 0.2 seconds. They switch off the previous car's light at once,
 * and after the same delay they light the new car and pass its Animation to Controller. mMoveLock
 * rejects moves until the tween completes. mPreIndex records the last car shown. Awake publishes
 * the instance through the static Inst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Melnolix;

public class CarManager : MonoBehaviour {


	public List<GameObject> goCarPrefab = new List<GameObject>();

    public GameObject goAnimaRoot;
    public List<GameObject> goCarLight = new List<GameObject>();

    public List<Texture2D> CarIcon = new List<Texture2D>();

	[HideInInspector]
	public static CarManager Inst;
	private int mPreIndex;
	private int mCurIndex;

	private bool mMoveLock;
    private int mMaxIndex = 12;
    private float during = 0.2f;

	void Awake(){
		Inst = this;
	}
	// Use this for initialization
	void Start () {
        DefaultLight();
	}

    void DefaultLight()
    {
        int size = goCarLight.Count;
        // Starts at 1 so only the light at index 0 stays on, matching the starting index.
        for (int i = 1; i < size; ++i)
        {
            goCarLight[i].SetActive(false);
        }
    }
	public int MoveLeft(){

		if (mMoveLock) return mCurIndex;
		mMoveLock = true;
		mCurIndex--;
		// Clamping at 0 leaves mPreIndex equal to mCurIndex, so the else branch releases the lock
		// without animating.
		if(mCurIndex < 0) mCurIndex = 0;


        CarDeActive();
        if (mPreIndex > mCurIndex)
        {
            // Moving to a lower index shifts the root to +x, for example from -12 to -6.
            DoAnima(false);
            StartCoroutine(UpdateData());
            mPreIndex = mCurIndex;
            SoundManager.Inst.PlayingSound("Slide");
        }
        else
        {
            mMoveLock = false;
        }
		return mCurIndex;
	}

	public int MoveRight(){

		if (mMoveLock) return mCurIndex;
		mMoveLock = true;
        mCurIndex++;
        // Clamps at 11 when mMaxIndex is 12.
        if (mCurIndex >= mMaxIndex) mCurIndex = mMaxIndex-1;

        CarDeActive();
        if (mPreIndex < mCurIndex)
        {
            DoAnima(true);
            StartCoroutine(UpdateData());
            mPreIndex = mCurIndex;
            SoundManager.Inst.PlayingSound("Slide");
        }
        else
        {
            mMoveLock = false;
        }
        
		return mCurIndex;
	}

    IEnumerator UpdateData()
    {
        // The wait matches the tween time, so the new light turns on as the slide ends.
        yield return new WaitForSeconds(during);

        CarActive();
        Controller.Inst.AnimationSet(goCarPrefab[mCurIndex].GetComponent<Animation>());

        yield return 0;
    }

    void DoAnima(bool bLeft)
    {
        float moveX = 6;
        if (bLeft)
        {
            Vector3 v = goAnimaRoot.transform.localPosition;
            v.x = v.x - moveX;
            // The lock is released only when this tween completes.
            goAnimaRoot.transform.DOLocalMove(new Vector3(v.x,v.y,v.z), during)
                           .OnComplete(() => mMoveLock = false);
        }
        else
        {
            Vector3 v = goAnimaRoot.transform.localPosition;
            v.x = v.x + moveX;
            goAnimaRoot.transform.DOLocalMove(new Vector3(v.x, v.y, v.z), during)
                           .OnComplete(() => mMoveLock = false);
        }
    }

    void CarDeActive()
    {
        // Runs after the index changes but before mPreIndex is updated, so mPreIndex still names
        // the old car.
        if (mCurIndex != mPreIndex)
        {
            if (goCarLight[mPreIndex].activeSelf)
            {
                goCarLight[mPreIndex].SetActive(false);
            }
        }
    }
    void CarActive()
    {
        if (!goCarLight[mCurIndex].activeSelf) {
            goCarLight[mCurIndex].SetActive(true);
        }
    }

    public GameObject GetFocus()
    {
        return goCarPrefab[mCurIndex];
    }
    /// <summary>
    /// car가 character selet시에 바로 clikc 가능하지만,
    /// ground car만 보이기 위해 조건 설정(upgrade 시 사용)
    /// </summary>
    public void SetFocus()
    {
        // Shows only the car at mCurIndex and hides every other car.
        int size = goCarPrefab.Count;
        for (int i = 0; i < size; ++i)
        {
            if (mCurIndex == i)
            {
                if (!goCarPrefab[mCurIndex].activeSelf)
                {
                    goCarPrefab[mCurIndex].SetActive(true);
                }
            }
            else
            {
                goCarPrefab[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Makes every car active again, which undoes SetFocus.
    /// </summary>
    public void SetUnFocus()
    {
        int size = goCarPrefab.Count;
        for (int i = 0; i < size; ++i)
        {
            if (!goCarPrefab[i].activeSelf)
            {
                goCarPrefab[i].SetActive(true);
            }
        }
    }

    public Texture2D CarIconGet(int index = 12)
    {
        return CarIcon[index];
    }
}
