/*
 * Moves the Image on this object through Gradient and back forever, taking Duration seconds each
 * way with sine easing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GradientTween : MonoBehaviour
{
  public float Duration;
  public Gradient Gradient;

  private Image _image;

  void Awake()
  {
    _image = GetComponent<Image>();
  }

  void Start()
  {
    _image.DOGradientColor(Gradient, Duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
  }
}
