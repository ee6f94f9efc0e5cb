using System.Collections;
using UnityEngine;

/// <summary>
/// Added to the main camera by LevelManager; shakes it around where it stood.
/// </summary>
public class CameraShake : MonoBehaviour
{
    #region Shake
    public void Shake(float duration, float magnitude)
    {
        StartCoroutine(ShakeCoroutine(duration, magnitude));
    }

    /// <summary>
    /// Moves the camera by a random offset of the given magnitude each frame, then puts it back.
    /// </summary>
    private IEnumerator ShakeCoroutine(float duration, float magnitude)
    {
        Vector3 originalPosition = transform.localPosition;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            transform.localPosition = originalPosition + new Vector3(Random.Range(-1f, 1f) * magnitude, Random.Range(-1f, 1f) * magnitude, 0f);
            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = originalPosition;
    }
    #endregion
}
