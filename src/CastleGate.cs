/*
 * Registers each gate with the LevelManager on Start so that manager can swap the gate sprite by
 * index and play its light particle.
 */
using UnityEngine;

public class CastleGate : MonoBehaviour
{
    public Sprite[] GateSprites;

    SpriteRenderer spr;

    public bool IsRightGate;
    public ParticleSystem LightParticle;

    public void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
    }

    public void Start()
    {
        LevelManager.Instance.Gates.Add(this);
    }

    public void SetSprite(int spriteIndex)
    {
        spr.sprite = GateSprites[spriteIndex];
    }

    public void PlayParticle()
    {
        LightParticle.Play();
    }
}
