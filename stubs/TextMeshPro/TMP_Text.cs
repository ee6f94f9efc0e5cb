// Stand-in for TextMeshPro (TMPro.TMP_Text): a text graphic holding its text, font material, alignment and text info.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257
    }

    /// <summary>Base of the UI and world-space TextMeshPro components; its colour is the Graphic's.</summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        #region Fields

        [SerializeField] private string _text = "";
        [SerializeField] private Material _fontMaterial;
        [SerializeField] private TextAlignmentOptions _alignment = TextAlignmentOptions.TopLeft;
        [SerializeField] private int _maxVisibleCharacters = 99999;
        private TMP_TextInfo _textInfo;
        /// <summary>The text the current text info was laid out from.</summary>
        private string _textInfoSource;

        #endregion

        #region Properties

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        /// <summary>The font material in use (the stand-in keeps one material for both font material properties).</summary>
        public virtual Material fontMaterial
        {
            get => _fontMaterial;
            set => _fontMaterial = value;
        }

        public virtual Material fontSharedMaterial
        {
            get => _fontMaterial;
            set => _fontMaterial = value;
        }

        public TextAlignmentOptions alignment
        {
            get => _alignment;
            set => _alignment = value;
        }

        public int maxVisibleCharacters
        {
            get => _maxVisibleCharacters;
            set => _maxVisibleCharacters = value;
        }

        /// <summary>Layout of the current text, laid out again whenever the text has changed (or on a clone).</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                if (_textInfo == null || !ReferenceEquals(_textInfo.Owner, this) || !ReferenceEquals(_textInfoSource, _text))
                {
                    _textInfoSource = _text;
                    _textInfo = new TMP_TextInfo(this, _text);
                }
                return _textInfo;
            }
        }

        #endregion
    }
}
