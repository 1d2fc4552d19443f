/*
 * Plays or stops named clips on this object's Animation component, looking the component up again
 * on every call instead of keeping it.
 */
using UnityEngine;

public class ItemRotate : MonoBehaviour
{
    Animation animation;

    public void PlayCoin()
    {
        animation = GetComponent<Animation>();
        animation.Play("CoinAnimation");
    }

    public void PlayGem()
    {
        animation = GetComponent<Animation>();
        animation.Play("RotateAnimation");
    }

    public void Reset()
    {
        animation = GetComponent<Animation>();
        animation.Stop();
    }
}
