/*
 * Shows UI effects. ScaleStar and ScaleBlinkStar create a copy of a prefab under a given parent
 * and give it a DestroyEffect component with a time of 0.5. ScreenEffectShow and
 * SceenEffectSpeedUp switch a screen-wide object on or off. Start sets Inst. Each method logs an
 * error and returns if its prefab or object is not assigned.
 */
using UnityEngine;

public class UIEffectManager : MonoBehaviour
{
    public GameObject UIEffect_1;
    public GameObject UIEffect_2;
    public GameObject UIScreenEffect;
    public GameObject UISpeedUp;
    public static UIEffectManager Inst;

    void Start()
    {
        Inst = this;
    }

    void DestroyEffect(GameObject go, float dt = 0.5f)
    {
        if (go == null)
        {
            Melnolix.Log.Inst.Error("DestroyEffect go is null ");
            return;
        }
        // dt becomes the component's time; both callers pass 0.5 even though that is already the
        // default.
        DestroyEffect destroyEffect = go.AddComponent<DestroyEffect>();
        destroyEffect.time = dt;
    }

    public void ScaleStar(GameObject goParent)
    {
        if (UIEffect_1 == null)
        {
            Melnolix.Log.Inst.Error("  UIEffect_1 is null ");
            return;
        }
        GameObject instanceEffet = Instantiate(UIEffect_1, Vector3.zero, Quaternion.identity) as GameObject;
        // Setting the parent keeps the world position, so localPosition and localScale are reset
        // afterwards to put the effect at the parent's origin at unit scale.
        instanceEffet.transform.parent = goParent.transform;
        instanceEffet.transform.localPosition = Vector3.zero;
        instanceEffet.transform.localScale = Vector3.one;

        DestroyEffect(instanceEffet, 0.5f);
    }
    public void ScaleBlinkStar(GameObject goParent)
    {
        if (UIEffect_2 == null)
        {
            Melnolix.Log.Inst.Error("  UIEffect_2 is null ");
            return;
        }
        GameObject instanceEffet = Instantiate(UIEffect_2, Vector3.zero, Quaternion.identity) as GameObject;
        instanceEffet.transform.parent = goParent.transform;
        instanceEffet.transform.localPosition = Vector3.zero;
        instanceEffet.transform.localScale = Vector3.one;

        DestroyEffect(instanceEffet, 0.5f);
    }
    public void ScreenEffectShow(bool flag)
    {
        if (UIScreenEffect == null)
        {
            Melnolix.Log.Inst.Error("  UIScreenEffect is null ");
            return;
        }
        // SetActive is called only when the state actually changes.
        if (flag != UIScreenEffect.activeSelf)
        {
            UIScreenEffect.SetActive(flag);
        }
    }

    public void SceenEffectSpeedUp(bool flag)
    {
        if(UISpeedUp == null)
        {
            Melnolix.Log.Inst.Error(" UISpeedUp is null ");
            return;
        }
        // Like ScreenEffectShow, this toggles UISpeedUp only when the requested flag differs from
        // its current state.
        if( flag != UISpeedUp.activeSelf )
        {
            UISpeedUp.SetActive(flag);
        }
    }
}
