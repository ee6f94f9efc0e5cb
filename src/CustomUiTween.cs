/*
 * Fades every MaskableGraphic under TweenTarget, TweenTarget included, to zero alpha and back
 * forever, taking 0.6 seconds each way with EaseType.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CustomUiTween : MonoBehaviour
{
  public Image TweenTarget;
  public bool Flash;
  public Ease EaseType;

  void Start()
  {
    var images = TweenTarget.GetComponentsInChildren<MaskableGraphic>();
    foreach (var image in images)
    {
      image.DOColor(new Color(255, 255, 255, 0f), 0.6f).SetEase(EaseType).SetLoops(-1, LoopType.Yoyo);
    }
  }
}
