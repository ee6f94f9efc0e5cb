/*
 * Pulses this RectTransform's scale to 1.1 and back forever, taking 0.5 seconds each way at linear
 * speed.
 */
using DG.Tweening;
using UnityEngine;

public class SizeTween : MonoBehaviour
{
  private RectTransform _rectTr;
  private Vector2 _size;

  void Awake()
  {
    _rectTr = GetComponent<RectTransform>();
    _size = new Vector2(1.1f, 1.1f);
  }

  void Start()
  {
    _rectTr.DOScale(_size, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
  }
}
