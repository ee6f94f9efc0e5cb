/*
 * Holds the UI controller scheme settings for keyboard, Xbox and PS4 in default and split layouts,
 * reached through a lazily created singleton.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class UILabelManager : MonoBehaviour
{
    /// <summary>
    /// Sets/Gets the instance of this singleton.
    /// </summary>
    public static UILabelManager Instance { 

        get 
        {
            if (_instance != null)
                return _instance;



            // Requires PanelManager.Instance, which PanelManager assigns in its early Awake;
            // before that, this line dereferences null.
            GameObject go = PanelManager.Instance.gameObject;
            // A component added here has every scheme field unassigned.
            _instance = go.AddComponent<UILabelManager>();
            
            return _instance;
        } 
        set 
        {
            _instance = value;
        }
    }
    private static UILabelManager _instance;

    [Header("Keyboard schemes")]
    public UIControllerSettings KeyboardDefault;
    public UIControllerSettings KeyboardSplit;

    [Header("Xbox controller schemes")]
    public UIControllerSettings XboxDefault;
    public UIControllerSettings XboxSplit;
    public UIControllerSettings XboxJoySplit;

    [Header("PS4 controller schemes")]
    public UIControllerSettings PS4Default;
    public UIControllerSettings PS4Split;
    public UIControllerSettings PS4JoySplit;
}
