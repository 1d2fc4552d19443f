/*
 * Turns keyboard keys and mouse or touch drags into four direction callbacks that other code
 * assigns, skipping any that are null. Each frame Update runs the key and drag handlers as
 * keyInput and touchInput allow. Both share activeInput, which a new key press or mouse-down arms
 * and each fired callback clears, so one press or drag normally fires once. Drags are judged by an
 * offset of more than 10 pixels from the press point and by the angle from
 * CalculateAngle.GetAngle.
 */
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate void deMoveLeftCallBack();
    public delegate void deMoveRightCallBack();
    public delegate void deMoveUpCallBack();
    public delegate void deMoveDownCallBack();

    public bool keyInput = true;
    public bool touchInput = true;

    /// <summary>
    /// Shared by both handlers, so arming by either input lets the other fire, and a mouse-up
    /// clears it for both.
    /// </summary>
    bool activeInput = false;
    Vector2 currentPos;

    public deMoveLeftCallBack MoveLeftCallBack = null;
    public deMoveRightCallBack MoveRightCallBack = null;
    public deMoveUpCallBack MoveUpCallBack = null;
    public deMoveDownCallBack MoveDownCallBack = null;

    // Update is called once per frame
    void Update()
    {
        UpdateUIAction();
    }

    void UpdateUIAction()
    {
        if (keyInput)
        {
            KeyInput();
        }

        if (touchInput)
        {
            DirectionAngleInput();
        }

    }

    private void KeyInput()
    {
        // Arming comes from anyKeyDown but the test uses GetKey, so keys already held count. A is
        // checked first, then D, W and S, and a press of any other key stays armed until one of
        // them is held.
        if (Input.anyKeyDown == true)
        {
            activeInput = true;
        }

        if (activeInput)
        {
            if (Input.GetKey(KeyCode.A))
            {
                if (MoveLeftCallBack != null)
                    MoveLeftCallBack();
                activeInput = false;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                if (MoveRightCallBack != null)
                    MoveRightCallBack();
                activeInput = false;
            }
            else if (Input.GetKey(KeyCode.W))
            {
                if (MoveUpCallBack != null)
                    MoveUpCallBack();
                activeInput = false;
            }
            else if (Input.GetKey(KeyCode.S))
            {
                if (MoveDownCallBack != null)
                    MoveDownCallBack();
                activeInput = false;
            }
        }
    }

    void DirectionAngleInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }

        // Evaluated every frame while the button is held, so a direction fires on the first frame
        // the drag passes 10 pixels, not on release.
        if (Input.GetMouseButton(0) && activeInput)
        {
            float angle = CalculateAngle.GetAngle(currentPos, Input.mousePosition);

            // Horizontal offsets of more than 10 pixels are checked first. With x growing, angles
            // strictly inside ±45 call MoveLeftCallBack, 45 and above call up, and -45 and below
            // call down.
            if ((Input.mousePosition.x - currentPos.x) > 10f)
            {
                // left
                if (angle < 45f && angle > -45f)
                {
                    if (MoveLeftCallBack != null)
                        MoveLeftCallBack();
                    activeInput = false;
                }
                // up
                else if (angle >= 45f)
                {
                    if (MoveUpCallBack != null)
                        MoveUpCallBack();
                    activeInput = false;
                }
                // down
                else if (angle <= -45f)
                {
                    if (MoveDownCallBack != null)
                        MoveDownCallBack();
                    activeInput = false;
                }
            }
            else if ((Input.mousePosition.x - currentPos.x) < -10f)
            {
                // right
                if (angle < 45f && angle > -45f)
                {
                    // When x shrinks by more than 10 pixels the table mirrors: inside ±45 calls
                    // MoveRightCallBack, 45 and above calls down, and -45 and below calls up.
                    if (MoveRightCallBack != null)
                        MoveRightCallBack();
                    activeInput = false;
                }
                // down
                else if (angle >= 45f)
                {
                    if (MoveDownCallBack != null)
                        MoveDownCallBack();
                    activeInput = false;
                }
                // up
                else if (angle <= -45f)
                {
                    if (MoveUpCallBack != null)
                        MoveUpCallBack();
                    activeInput = false;
                }
            }
            else if ((Input.mousePosition.y - currentPos.y) > 10)
            {
                // Reached only when |dx| is 10 or less and y rose by more than 10. With dx > 0,
                // angles above 45 up to 90 fire up and -45 to 45 fire left. With dx < 0, -89 to
                // below -45 fire up and -45 or more fire right. Other angles, or a dx of exactly
                // 0, leave the press armed.
                if ((Input.mousePosition.x - currentPos.x) > 0)
                {
                    // up
                    if (angle > 45 && angle <= 90)
                    {
                        if (MoveUpCallBack != null)
                            MoveUpCallBack();
                        activeInput = false;
                    }
                    // left
                    else if (angle <= 45 && angle >= -45)
                    {
                        if (MoveLeftCallBack != null)
                            MoveLeftCallBack();
                        activeInput = false;
                    }
                }
                else if ((Input.mousePosition.x - currentPos.x) < 0)
                {
                    // up
                    if (angle < -45 && angle >= -89)
                    {
                        if (MoveUpCallBack != null)
                            MoveUpCallBack();
                        activeInput = false;
                    }
                    // right
                    else if (angle >= -45)
                    {
                        if (MoveRightCallBack != null)
                            MoveRightCallBack();
                        activeInput = false;
                    }
                }
            }
            else if ((Input.mousePosition.y - currentPos.y) < -10)
            {
                // Downward drags of more than 10 pixels split the same way. With dx > 0, angles
                // strictly between -89 and -45 fire down and -45 or more fire left. With dx < 0,
                // angles strictly between 45 and 89 fire down and 45 or below fire right.
                if ((Input.mousePosition.x - currentPos.x) > 0)
                {
                    // down
                    if (angle > -89 && angle < -45)
                    {
                        if (MoveDownCallBack != null)
                            MoveDownCallBack();
                        activeInput = false;
                    }
                    // left
                    else if (angle >= -45)
                    {
                        if (MoveLeftCallBack != null)
                            MoveLeftCallBack();
                        activeInput = false;
                    }
                }
                else if ((Input.mousePosition.x - currentPos.x) < 0)
                {
                    // down
                    if (angle > 45 && angle < 89)
                    {
                        if (MoveDownCallBack != null)
                            MoveDownCallBack();
                        activeInput = false;
                    }
                    // right
                    else if (angle <= 45)
                    {
                        if (MoveRightCallBack != null)
                            MoveRightCallBack();
                        activeInput = false;
                    }
                }
            }
        }

        // Releasing disarms, so a drag that never passed a threshold fires nothing.
        if (Input.GetMouseButtonUp(0))
        {
            activeInput = false;
        }
    }
}
