/*
 * Unity component whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class AlertManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
