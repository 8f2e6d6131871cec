/*
 * Creates itself on first use and moves a RectTransform's local position from one point to another
 * over a set time, after an optional delay.
 */
using UnityEngine;
using System.Collections;

public class UIAnimation : MonoBehaviour
{
    private static UIAnimation instance;

    public static UIAnimation Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("UIAnimation").AddComponent<UIAnimation>();
            return instance;
        }
    }

    public void TransfromPosition(RectTransform rct, Vector3 from, Vector3 to, float time, float delay = 0)
    {
        StartCoroutine(Move(rct, from, to, time, delay));
    }

    private IEnumerator Move(RectTransform rct, Vector3 from, Vector3 to, float time, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        float timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // Lerp clamps the ratio, so an overshooting last frame lands exactly on to; a time of
            // 0 never enters the loop and leaves the position unset.
            rct.localPosition = Vector3.Lerp(from, to, timer / time);
            yield return null;
        }
    }
}
