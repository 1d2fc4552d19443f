using UnityEngine;

public class CalculateAngle {
    public CalculateAngle(){
    }

    /// <summary>
    /// Slope angle in degrees from <paramref name="from"/> to <paramref name="to"/>, using only x and y,
    /// so the result lies between -90 and 90.
    /// </summary>
    public static float GetAngle(Vector3 from, Vector3 to)
    {
        Vector3 v = Vector3.zero;
        v.x = to.x;
        v.y = from.y;

        float fY = to.y - v.y;
        float fX = v.x - from.x;
        // Equal x values give a zero divisor, and the float result is then infinity or NaN.
        float angleY = fY / fX;
        return RadToDegree(Mathf.Atan(angleY));
    }

    public static float RadToDegree(float radian){
        return radian * 180 / Mathf.PI;
    }
}
