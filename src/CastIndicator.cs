/*
 * Setting Progression stores it and moves the mask's local y to minus its magnitude, so 0.4 and
 * -0.4 both give -0.4.
 */
using UnityEngine;
using DG.Tweening;

public class CastIndicator : MonoBehaviour
{
    public Transform Mask;

    private float progression;
    public float Progression
    {
        get {
            return progression;
        }
        set
        {
            progression = value;
            Vector3 position = Mask.localPosition;
            position.y = (Mathf.Abs(progression) * -1);
            Mask.transform.localPosition = position;
        }
    }
}
