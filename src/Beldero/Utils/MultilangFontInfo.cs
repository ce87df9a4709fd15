/*
 * Asset holding a default font, size and radius, plus a list of per-language font and size
 * entries; the shown code only stores these values and has no lookup logic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beldero.Utils
{
    public class MultilangFontInfo : ScriptableObject
    {
        public Font font;
        public float size = 32f;
        public float radius = 0.5f;

        [Serializable]
        public class LangFontInfo
        {
            public string lang;
            public Font font;
            public float size;
        }
        public List<LangFontInfo> lang_fonts = new List<LangFontInfo>();
    }
}
