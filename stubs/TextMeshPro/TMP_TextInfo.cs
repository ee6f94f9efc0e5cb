// Stand-in for TextMeshPro (TMPro.TMP_TextInfo, TMP_CharacterInfo): a plain layout of a text, one entry per character.
using System;
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public char character;
        public Vector3 bottomLeft;
        public Vector3 bottomRight;
    }

    /// <summary>
    /// Characters laid out on one line: character i spans x = 10 i .. 10 i + 10 and y = 0 .. 10. The array holds
    /// at least 8 entries, as TextMeshPro allocates it.
    /// </summary>
    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo;

        /// <summary>The component laid out (a clone made by Instantiate lays out its own).</summary>
        internal readonly TMP_Text Owner;

        internal TMP_TextInfo(TMP_Text owner, string text)
        {
            Owner = owner;
            characterCount = text.Length;
            characterInfo = new TMP_CharacterInfo[Math.Max(8, text.Length)];
            for (int i = 0; i < text.Length; i++)
            {
                characterInfo[i] = new TMP_CharacterInfo
                {
                    character = text[i],
                    bottomLeft = new Vector3(10f * i, 0f, 0f),
                    bottomRight = new Vector3(10f * i + 10f, 0f, 0f)
                };
            }
        }
    }
}
