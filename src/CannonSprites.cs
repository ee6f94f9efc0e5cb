/*
 * Shows which ammunition is loaded by swapping the SpriteRenderer's sprite: SetAmmoSprite chooses
 * the damage, slow or stun sprite, and ResetSprite shows the Empty sprite.
 */
using UnityEngine;
/// <summary>
/// Logic of appearance when selecting which kind of of bullet to shoot
/// </summary>
public class CannonSprites : MonoBehaviour
{
    private SpriteRenderer spr;
    public Sprite DamageBullet, StunBullet, SlowBullet, Empty;
    private ItemId currentItem;
    private bool isFueled, hasAmmo;
    private void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
    }

    public void SetAmmoSprite(ItemId bullet)
    {
        // Any other ItemId leaves the current sprite unchanged.
        switch (bullet)
        {
            case ItemId.DamageAmmo:
                spr.sprite = DamageBullet;
                break;
            case ItemId.SlowAmmo:
                spr.sprite = SlowBullet;
                break;
            case ItemId.StunAmmo:
                spr.sprite = StunBullet;
                break;
        }
    }

    public void ResetSprite()
    {
        spr.sprite = Empty;
    }
}
