/*
 * Pushes players and items along a treadmill. Players inside the trigger are moved directly by
 * translateForce, and items are moved by the AreaEffector2D on the same object. Start, Stop and
 * ChangeDirection change both values together, keeping copies of the running values to restore
 * later.
 */
using UnityEngine;

public class TreadmillEffector : MonoBehaviour
{
    float translateForce;
    float initialTranslateForce;
    float initialItemAreaEffectorForce;
    public AreaEffector2D ItemAreaEffector { get; set; }
    public TreadmillEffector PlayerAreaEffector { get; set; }
    public Treadmill Treadmill { get; set; }

    void Awake()
    {
        ItemAreaEffector = GetComponent<AreaEffector2D>();
        PlayerAreaEffector = GetComponent<TreadmillEffector>();
    }

    public void Start()
    {
        translateForce = Treadmill.settings.TreadmillPlayerSpeed;
        ItemAreaEffector.forceMagnitude = Treadmill.settings.TreadmillItemSpeed;
        initialTranslateForce = translateForce;
        initialItemAreaEffectorForce = ItemAreaEffector.forceMagnitude;
        if (!Treadmill.RightDirection)
            ChangeDirection();
    }

    public void ChangeDirection()
    {
        // Both the live and the stored values are negated, so a stopped treadmill stays at 0 but
        // restarts in the new direction; a speed of 2 becomes -2.
        translateForce *= -1;
        initialTranslateForce *= -1;
        if (ItemAreaEffector != null)
        {
            ItemAreaEffector.forceMagnitude *= -1;
            initialItemAreaEffectorForce *= -1;
        }
    }

    public void StartTreadmill()
    {
        translateForce = initialTranslateForce;
        ItemAreaEffector.forceMagnitude = initialItemAreaEffectorForce;
    }

    public void StopTreadmill()
    {
        translateForce = 0;
        ItemAreaEffector.forceMagnitude = 0;
    }

    void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerBase>())
        {
            Transform PlayerTransform = hit.GetComponent<Transform>();
            // Translate uses the player's own axes and moves it translateForce units per second.
            PlayerTransform.Translate(Vector3.right * Time.deltaTime * translateForce);
        }
    }
}
