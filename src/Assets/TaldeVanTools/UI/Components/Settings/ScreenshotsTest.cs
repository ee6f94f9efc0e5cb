/*
 * Asset that holds fifteen level screenshot sprites, five for each of three groups named in the
 * fields. Every field is public, so Unity still serialises it. HideInInspector keeps all fifteen
 * out of the default inspector, so none of them can be edited there.
 */
using UnityEngine;

namespace Assets.TaldeVanTools.UI.Components.Settings
{
    [CreateAssetMenu(menuName = "TaldeVan/UI/Create Screenshot Settings", fileName = "TaldeVan Screenshot Settings", order = 0)]
    public class ScreenshotsTest : ScriptableObject
    {
        //Noobland
        [HideInInspector]
        public Sprite NooblandLevel1Screenshot;

        [HideInInspector]
        public Sprite NooblandLevel2Screenshot;

        [HideInInspector]
        public Sprite NooblandLevel3Screenshot;

        [HideInInspector]
        public Sprite NooblandLevel4Screenshot;

        [HideInInspector]
        public Sprite NooblandLevel5Screenshot;
        
        /// <summary>
        /// The attribute written above the group comment still applies to
        /// TrollmeriaLevel1Screenshot, the next field declared.
        /// </summary>
        [HideInInspector]
        //Trollmeria
        public Sprite TrollmeriaLevel1Screenshot;

        [HideInInspector]
        public Sprite TrollmeriaLevel2Screenshot;

        [HideInInspector]
        public Sprite TrollmeriaLevel3Screenshot;

        [HideInInspector]
        public Sprite TrollmeriaLevel4Screenshot;

        [HideInInspector]
        public Sprite TrollmeriaLevel5Screenshot;


        //Punsylvania
        [HideInInspector]
        public Sprite PunsylvaniaLevel1Screenshot;

        [HideInInspector]
        public Sprite PunsylvaniaLevel2Screenshot;

        [HideInInspector]
        public Sprite PunsylvaniaLevel3Screenshot;

        [HideInInspector]
        public Sprite PunsylvaniaLevel4Screenshot;

        [HideInInspector]
        public Sprite PunsylvaniaLevel5Screenshot;
        
    }
}
