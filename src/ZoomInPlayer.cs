/*
 * Camera control driven by the number keys. Keys 1 to 4 parent the main camera to players 0 to 3
 * and zoom in, and key 5 detaches it, restores its starting spot and zooms out. Start records the
 * camera position at once but fills the player list only after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZoomInPlayer : MonoBehaviour
{
    private List<PlayerBase> players;
    private Vector3 cameraInitialPos;
    public float ZoomedInOrtographicSize = 2f;
    public float ZoomedOutOrtographicSize = 9f;
    IEnumerator Start()
    {
        cameraInitialPos = Camera.main.transform.position;

        // Until this wait ends, players is null, so pressing 1 to 4 throws NullReferenceException.
        // A key for a player index past the list's end throws ArgumentOutOfRangeException.
        yield return new WaitForSeconds(.5f);
        players = LevelManager.Instance.PlayersBase;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ZoomInTarget(players[0].transform);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ZoomInTarget(players[1].transform);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            ZoomInTarget(players[2].transform);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            ZoomInTarget(players[3].transform);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            ZoomOut();
        }
    }
    private void ZoomInTarget(Transform target)
    {
        Camera.main.transform.SetParent(target);
        // As a child, the camera sits 10 units behind the player on z and follows it as it moves.
        Camera.main.transform.localPosition = new Vector3(0, 0, -10);
        Camera.main.orthographicSize = ZoomedInOrtographicSize;
    }
    private void ZoomOut()
    {
        Camera.main.transform.SetParent(null);
        // After unparenting, localPosition is the world position, so the position recorded in
        // Start is restored exactly.
        Camera.main.transform.localPosition = cameraInitialPos;
        Camera.main.orthographicSize = ZoomedOutOrtographicSize;
    }
}
