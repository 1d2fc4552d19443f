using UnityEngine;

public class CalculateAngle {
    public CalculateAngle(){
    }

    /// <summary>
    /// Slope angle in degrees from form to to, using only x and y, so the result lies between -90
    /// and 90.
    /// </summary>
    public static float GetAngle(Vector3 form, Vector3 to)
    {
        Vector3 v = Vector3.zero;
        v.x = to.x;
        v.y = form.y;

        float fY = to.y - v.y;
        float fX = v.x - form.x;
        // Equal x values give a zero divisor, and the float result is then infinity or NaN.
        float angleY = fY / fX;
        return RadToDegree(Mathf.Atan(angleY));
    }

    public static float RadToDegree(float radius){
        return radius * 180 / 3.1415927f;
    }
}
