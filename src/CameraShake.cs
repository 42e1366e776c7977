/*
 * Shakes its own transform, which the battle scene puts on ShakeRoot, by a random x and y offset
 * within plus or minus magnitude each frame for duration seconds. It then restores the starting
 * position.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    // 화면 흔들기
    public void ShakeCamera(float duration, float magnitude)
    {
        StartCoroutine(ShakeCoroutine(duration, magnitude));
    }

    IEnumerator ShakeCoroutine(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            transform.localPosition = originalPos + new Vector3(Random.Range(-1f, 1f) * magnitude, Random.Range(-1f, 1f) * magnitude, 0);
            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = originalPos;
    }
}
