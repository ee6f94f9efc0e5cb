/*
 * Tweens the attached sprite's alpha over half a second, either down to zero or back up to the
 * alpha it had at Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class BackGroundFade : MonoBehaviour
{
    private float colorAlpha;
    private SpriteRenderer _spr;
    private void Awake()
    {
        _spr = GetComponent<SpriteRenderer>();
        colorAlpha = _spr.color.a;
    }
    public void FadeIn()
    {
        _spr.DOFade(colorAlpha, 0.5f);
    }
    public void FadeOut()
    {
        _spr.DOFade(0, 0.5f);

    }
}
