/*
 * In Awake, loads the HUD settings asset from Resources at "Settings/HUD Settings". It copies the
 * pixel-perfect flag, sort order, reference resolution and pixels-per-unit onto the Canvas and
 * CanvasScaler on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDCanvas : MonoBehaviour
{
    private HUDSettings _settings;
    private Canvas _canvas;
    private CanvasScaler _canvasScaler;

    public void Awake()
    {
        _canvas = GetComponent<Canvas>();
        _canvasScaler = GetComponent<CanvasScaler>();
        _settings = Resources.Load<HUDSettings>("Settings/HUD Settings");
        SetCanvasSettings();
    }

    private void SetCanvasSettings()
    {
        _canvas.pixelPerfect = _settings.PixelPerfect;
        _canvas.sortingOrder = _settings.SortOrder;
        _canvasScaler.referenceResolution = _settings.ReferenceResolution;
        _canvasScaler.referencePixelsPerUnit = _settings.RefPixelsPerUnit;
    }
}
