/*
 * Runs one particle effect shared by all players. Start registers it on every PlayerBase in
 * LevelManager, a character being deactivated places it and plays it, and the character being
 * activated becomes its target.
 */
using UnityEngine;

public class SwapParticle : MonoBehaviour
{
    public float Velocity = 0.25f;
    private ParticleSystem Particle;
    private bool IsActive;

    public Transform finalTarget { get; set; }

    private void Awake()
    {
        Particle = GetComponent<ParticleSystem>();
    }

    private void Start()
    {
        for (int i = 0; i < LevelManager.Instance.PlayersBase.Count; i++)
        {
            LevelManager.Instance.PlayersBase[i].SwapParticleGameObject = gameObject;
        }
    }

    private void Update()
    {
        if (IsActive)
        {
            // Moves a fixed Velocity units each frame, not scaled by frame time, and stops
            // emitting once within 1 unit of the target.
            Vector2 nextPosition = Vector2.MoveTowards(transform.position, finalTarget.position, Velocity);
            transform.position = nextPosition;

            if (Vector2.Distance(transform.position, finalTarget.position) < 1f)
            {
                Particle.Stop();
                IsActive = false;
            }
        }
    }

    public void SetTarget(Transform target)
    {
        finalTarget = target;
        IsActive = true;
    }

    public void SetInitialPosition(Vector3 initialPos)
    {
        transform.position = initialPos;
        Particle.Play();
    }
}
