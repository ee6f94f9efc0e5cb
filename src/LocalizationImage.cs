/*
 * Swaps a SpriteRenderer or a UI Image between its original sprite and CebolaModeSprite, following
 * LocalizationManager's cebola mode each time the object is enabled or ReloadImage is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationImage : MonoBehaviour
{
    public Sprite CebolaModeSprite;

    /// <summary>
    /// Captured once in Awake; when both components exist, the Image sprite is kept because it is
    /// read last.
    /// </summary>
    private Sprite initialSprite;
    private SpriteRenderer _spr;
    private Image _img;

    public void Awake()
    {
        _spr = GetComponent<SpriteRenderer>();
        _img = GetComponent<Image>();

        if (_spr != null)
        {
            initialSprite = _spr.sprite;
        }

        if (_img != null)
        {
            initialSprite = _img.sprite;
        }
    }

    public void OnEnable()
    {
        ChangeImage(LocalizationManager.Instance.IsCebolaMode);
    }

    public void ChangeImage(bool cebolaMode)
    {
        // Either component may be missing, and each one is updated only if it was found.
        if (cebolaMode)
        {
            if (_spr != null)
            {
                _spr.sprite = CebolaModeSprite;
            }

            if (_img != null)
            {
                _img.sprite = CebolaModeSprite;
            }
        }
        else
        {
            if (_spr != null)
            {
                _spr.sprite = initialSprite;
            }

            if (_img != null)
            {
                _img.sprite = initialSprite;
            }
        }
    }

    public void ReloadImage()
    {
        ChangeImage(LocalizationManager.Instance.IsCebolaMode);
    }
}
