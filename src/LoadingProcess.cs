/*
 * Runs a looping loading animation with DOTween: goItems 0, 3 and 4 pulse in scale, and OutImage
 * keeps filling and unfilling while it fades between random colours.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingProcess : MonoBehaviour
{
    public GameObject[] goItems;
    public Image OutImage;

    void Start()
    {
        StartCoroutine("UpdateScale");
    }

    void UpdateScale()
    {
        goItems[0].transform.DOScale(new Vector3(1.0f, 0.3f, 1.0f), 0.5f).SetLoops(-1, LoopType.Yoyo);
        goItems[3].transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetLoops(-1, LoopType.Yoyo);
        goItems[4].transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetLoops(-1, LoopType.Yoyo);

        OutImage.DOColor(RandomColor(), 1.5f).SetEase(Ease.Linear);
        OutImage.DOFillAmount(1.0f, 1.5f).SetEase(Ease.Linear).
            SetLoops(-1, LoopType.Yoyo).OnStepComplete(() =>
            {
                // Each half of the yoyo loop flips the fill direction and starts a new colour
                // tween, so the ring sweeps back the other way in a fresh colour.
                OutImage.fillClockwise = !OutImage.fillClockwise;
                OutImage.DOColor(RandomColor(), 1.5f).SetEase(Ease.Linear);
            });
    }
    Color RandomColor()
    {
        return new Color(Random.Range(0.0f,1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f),1.0f);
    }
}
