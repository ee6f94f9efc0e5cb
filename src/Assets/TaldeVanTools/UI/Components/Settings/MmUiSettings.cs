/*
 * Project-wide UI settings asset holding default button and toggle prefabs and two text colours,
 * reached through a lazily loaded static Instance. MmTabToggle reads both colours from it each
 * time a tab is enabled.
 */
using UnityEngine;

namespace Assets.TaldeVanTools.UI.Components.Settings
{
    [CreateAssetMenu(menuName = "TaldeVan/UI/Create UI Settings", fileName = "TaldeVan UI Settings", order = 0)]
    public class MmUiSettings : ScriptableObject
    {
        #region Instances

        /// <summary>
        /// Loaded lazily from Resources. The asset must sit in a Resources folder at
        /// "TaldeVanUI/TaldeVan UI Settings", or Instance returns null.
        /// </summary>
        private static MmUiSettings _instance = null;

        public static MmUiSettings Instance
        {
            get
            {
                // Unity's object truth test also treats a destroyed asset as missing. When the
                // load finds nothing, Instance stays null and the load is retried on the next
                // call.
                if (!_instance)
                {
                    _instance = Resources.Load<MmUiSettings>("TaldeVanUI/TaldeVan UI Settings");
                }

                return _instance;
            }
        }

        #endregion
        
        [Header("[Button] Default prefab for adding buttons")]
        public MmButton ButtonPrefab;
        
        [Header("[Button] Default prefab for adding text buttons (PROJECT DEFAULT)")]
        public MmTextButton TextButtonPrefab;

        [Header("[Toggle] Default prefab for adding toggle buttons")]
        public MmImageToggle ImageTogglePrefab;

        [Header("Default color used in the game UI's texts")]
        public Color DefaultTextsColor;

        /// <summary>
        /// MmTabToggle shows its OffText in this colour at about 61% alpha when the tab is off.
        /// </summary>
        [Header("Color used for disabled or turned-off states")]
        public Color DisabledTextsColor;
    }
}
