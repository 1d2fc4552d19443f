/*
 * Logs each kind of Unity coroutine yield next to Update, FixedUpdate and LateUpdate log lines, so
 * the console shows when each resume happens relative to the frame callbacks. Start launches
 * TestReturn, which yields null, 0, a one-second wait, then a nested coroutine that waits for end
 * of frame and then fixed update.
 */
using UnityEngine;
using System.Collections;
public class CoroutineTest : MonoBehaviour
{
    public void TestCoroutine()
    {
        StartCoroutine(TestReturn());
    }
    IEnumerator TestReturn()
    {
        Debug.Log(" TestCoroutine before null ");
        yield return null;
        Debug.Log(" TestCoroutine before 0 ");
        yield return 0;
        Debug.Log(" TestCoroutine before WaitForSeconds ");
        yield return new WaitForSeconds(1);
        Debug.Log(" TestCoroutine before DoCoroutine ");
        // Yielding a started coroutine suspends TestReturn until DoCoroutine has finished.
        yield return StartCoroutine(DoCoroutine());
    }
    IEnumerator DoCoroutine()
    {
        Debug.Log(" TestCoroutine before WaitForEndOfFrame ");
        yield return new WaitForEndOfFrame();
        Debug.Log(" TestCoroutine before WaitForFixedUpdate ");
        yield return new WaitForFixedUpdate();

    }

    void Start()
    {
        Debug.Log(" Start TestCoroutine");

        TestCoroutine();
    }
    void LateUpdate()
    {
        Debug.Log(" LateUpdate ");
    }
    void FixedUpdate()
    {
        Debug.Log(" FixedUpdate ");
    }
    void Update()
    {
        // The count is logged before the increment, so the first Update prints 0.
        Debug.Log(" framecount = " + framecount);
        framecount++;
    }
    int framecount = 0;
}
