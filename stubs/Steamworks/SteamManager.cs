// Stand-in for Steamworks.NET's SteamManager script: Steam is always up here.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    /// <summary>Always true: the stand-in Steam client is ready from the start.</summary>
    public static bool Initialized => true;
}
