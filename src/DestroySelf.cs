/*
 * Removes its own GameObject Time seconds after the component starts.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public float Time;

    void Start()
    {
        Destroy(this.gameObject, Time);
    }
}
