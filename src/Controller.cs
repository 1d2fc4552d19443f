using UnityEngine;
using System.Collections;
using Melnolix;

/// <summary>
/// The player's car in a race: runs forward, steers between three lanes from the UIInput on the
/// same object (A/D, W attacks), picks up items, takes barrier hits and is caught by the police.
/// </summary>
public class Controller : MonoBehaviour
{
    public enum Position
    {
        Left,
        Middle,
        Right
    }

    public static Controller Inst;

    /// <summary>
    /// Missile shot back at the police car: MissileLerp, a collider and tag "Missile".
    /// </summary>
    public GameObject goMissile;

    /// <summary>
    /// World x of the Left, Middle and Right lanes, PatternProcess's reward columns.
    /// </summary>
    public float[] LaneX = { -2.0f, 0.0f, 2.0f };

    private Position mPos = Position.Middle;
    private Animation mAnimation;
    private GameObject goMagnet;
    private UIInput mUIInput;
    private bool mbSprite;
    /// <summary>
    /// Set when the police catches the player, so the race is lost once.
    /// </summary>
    private bool mbLose;

    void Awake()
    {
        Inst = this;
    }

    void Start()
    {
        // The Magnet child is off until Magnet(duration).
        goMagnet = transform.Find("Magnet").gameObject;
        goMagnet.SetActive(false);

        mUIInput = GetComponent<UIInput>();
        mUIInput.MoveLeftCallBack = MoveLeft;
        mUIInput.MoveRightCallBack = MoveRight;
        mUIInput.MoveUpCallBack = Attack;
    }

    void Update()
    {
        if (Common<AppCom>.Inst.IsPause()) return;

        Vector3 v = transform.position;
        v.z += Common<PlayerCom>.Inst.GetSpeed() * Time.deltaTime;
        // Moves 20% of the remaining x distance each frame, as CarAI does.
        v.x = Mathf.Lerp(v.x, LaneX[(int)mPos], 0.2f);
        transform.position = v;
    }

    public Position GetPosStand()
    {
        return mPos;
    }

    /// <summary>
    /// Runs after PlayerCom.Reset: the player at the track's start in the middle lane, with every
    /// power-up off.
    /// </summary>
    public void Reset()
    {
        StopAllCoroutines();
        mPos = Position.Middle;
        transform.position = new Vector3(LaneX[(int)mPos], 0.0f, Common<GameCom>.Inst.GetStartPositionZ());
        mbSprite = false;
        mbLose = false;
        Common<PlayerCom>.Inst.SetDefaultSpeed();
        goMagnet.SetActive(false);
        Common<GameCom>.Inst.SetMultiply(false);
    }

    /// <summary>
    /// The chosen car's animation, played on each lane change.
    /// </summary>
    public void AnimationSet(Animation anim)
    {
        mAnimation = anim;
    }

    void MoveLeft()
    {
        if (Common<AppCom>.Inst.IsPause() || mPos == Position.Left) return;
        mPos--;
        PlayAnimation();
    }

    void MoveRight()
    {
        if (Common<AppCom>.Inst.IsPause() || mPos == Position.Right) return;
        mPos++;
        PlayAnimation();
    }

    void PlayAnimation()
    {
        if (mAnimation != null) mAnimation.Play();
    }

    /// <summary>
    /// A missile goes back at the police car when the energy allows an attack.
    /// </summary>
    void Attack()
    {
        if (Common<AppCom>.Inst.IsPause()) return;

        Common<EnergyMgr>.Inst.SumPoint();
        if (Common<EnergyMgr>.Inst.AttackNPC())
        {
            GameObject go = (GameObject)Instantiate(goMissile, transform.position, Quaternion.identity);
            MissileLerp missile = go.GetComponent<MissileLerp>();
            missile.SetPos(transform.position);
            missile.DestroyLater();

            Common<EnergyMgr>.Inst.SumPoint();
            Common<EnergyMgr>.Inst.ValidateUI();
        }
    }

    /// <summary>
    /// Faster by value and unhurt by barriers for duration.
    /// </summary>
    public void SpriteFunc(float value, float duration)
    {
        mbSprite = true;
        Common<PlayerCom>.Inst.SetSpeed(Common<PlayerCom>.Inst.GetDefaultSpeed() + value);
        StartCoroutine(SpriteEnd(duration));
    }

    IEnumerator SpriteEnd(float duration)
    {
        yield return new WaitForSeconds(duration);
        mbSprite = false;
        Common<PlayerCom>.Inst.SetDefaultSpeed();
    }

    /// <summary>
    /// The Magnet child draws coins and gems in for duration.
    /// </summary>
    public void Magnet(float duration)
    {
        goMagnet.SetActive(true);
        StartCoroutine(MagnetEnd(duration));
    }

    IEnumerator MagnetEnd(float duration)
    {
        yield return new WaitForSeconds(duration);
        goMagnet.SetActive(false);
    }

    public void Multiply(float duration)
    {
        Common<GameCom>.Inst.SetMultiply(true);
        StartCoroutine(MultiplyEnd(duration));
    }

    IEnumerator MultiplyEnd(float duration)
    {
        yield return new WaitForSeconds(duration);
        Common<GameCom>.Inst.SetMultiply(false);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Item")
        {
            Item item = col.GetComponent<Item>();
            Item.ComboCount(col.name, item.typeItem);
            item.ItemGet();

            if (item.typeItem == Item.TypeItem.Obstacle && !mbSprite)
            {
                Common<GameCom>.Inst.ShakeCamera();
                Common<EnergyMgr>.Inst.HittedReduce();
                Common<EnergyMgr>.Inst.SumPoint();
                Common<EnergyMgr>.Inst.ValidateUI();
                CarAI.Inst.ChangeDis();
            }
        }
        else if (col.tag == "Enermy" && !mbLose)
        {
            mbLose = true;
            // The track's end may already be waiting to fire a win.
            PatternProcess.Inst.StopAllCoroutines();
            Common<GameCom>.Inst.raceRet = RaceResult.Lose;
            Common<DllImport>.Inst.FailLevel(Common<GameCom>.Inst.GetCurLevel());
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.ENDGAME, EventCom.WND_ID.START_WND);
        }
    }
}
