/*
 * Shows a translated string on a TextMesh and drives its shader through a MaterialPropertyBlock,
 * optionally with a shadow copy on a child object. Text and font come from TranslationsData,
 * looked up by key and language. The lookup runs when the key or language changes, when the
 * component is enabled, or, in play mode, when the messenger raises the language event. UpdateText
 * also runs on every render. It first calls CacheComponents to find or create the renderers and
 * the shadow. It then merges material values with per-instance overrides, raises the antialias
 * size to at least one screen pixel, mirrors the text settings onto the shadow and reports the
 * text bounds to a fitting parent primitive.
 */
using System;
using UnityEngine;
using Beldero.Utils;

namespace Beldero.Utils
{
    /// <summary>
    /// Adds shadow and text mesh customization to TextMesh.
    /// </summary>
    [RequireComponent(typeof(TextMesh))]
    [RequireComponent(typeof(MeshRenderer))]
    [ExecuteInEditMode]
    public class BelderoUIText : MonoBehaviour
    {
        /// <summary>
        /// Serialized but hidden, so the value is saved with the object while edits go through Key,
        /// whose setter refreshes the text.
        /// </summary>
        [HideInInspector][SerializeField]
        string key;
        /// <summary>
        /// Null or empty means the global current language is used; any other value pins this text
        /// to that language.
        /// </summary>
        [HideInInspector][SerializeField]
        string language;

        /// <summary>
        /// key that find text in `Resources/Translations/*` if `language` is not null then it replaces current language e.g. ja.txt.
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }
            
            set
            {
                // Assigning the same key again does nothing, so no lookup or rename happens.
                if(key != value)
                {
                    key = value;
                    OnChangeLangOrKey();
                }
            }
        }

        /// <summary>
        /// if this style code is specified, it overrides the current language translation e.g. `ja`.
        /// </summary>
        public string Language
        {
            get
            {
                return language;
            }
            
            set
            {
                if(language != value)
                {
                    language = value;
                    OnChangeLangOrKey();
                }
            }
        }

        /// <summary>
        /// use current global language of translator or not e.g. `Language` which `null` or `string.IsNullOrEmpty(Language)` is `true`.
        /// </summary>
        public bool UseGlobalLanguage
        {
            get
            {
                return string.IsNullOrEmpty(Language);
            }
            
            set
            {
                // Already in the requested state: true with an empty Language, or false with one
                // set.
                if(string.IsNullOrEmpty(Language) == value)
                {
                    return;
                }
                
                // Turning global use off pins the language that is current at that moment, so
                // later global changes no longer reach this text.
                Language = value ?
                          null : TranslationsData.CurrentLanguage;
            }
        }

        /// <summary>
        /// Read on each update; when false the shadow child is deactivated but still kept in sync,
        /// and if no shadow exists yet, none is created.
        /// </summary>
        public bool UseShadow = false;

        [Serializable]
        public class OverrideParams
        {
            public bool colorOverride = false;
            public Color color;
            public bool thresholdOverride = false;
            public float threshold;
            public bool borderColorOverride = false;
            public Color borderColor;
            public bool borderThicknessOverride = false;
            public float borderThickness;
            public bool antialiasSizeOverride = false;
            public float antialiasSize;
        }

        /// <summary>
        /// Each flag chooses between its paired value and the value in the shared material;
        /// antialiasSize is afterwards still raised to the pixel-size floor.
        /// </summary>
        public OverrideParams overrides;
        /// <summary>
        /// One block is cleared and reused for the text and then for the shadow, so nothing is
        /// allocated per render.
        /// </summary>
        MaterialPropertyBlock prop_block;
        TextMesh normal_text;
        TextMesh shadow_text;
        Renderer normal_rndr;
        Renderer shadow_rndr;

        /// <summary>
        /// The shadow alpha is multiplied by the text's material and vertex alphas; ShadowOffset is
        /// subtracted from the threshold, and ShadowPenumbra is a lower bound for the shadow's
        /// antialias size.
        /// </summary>
        public Color ShadowColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
        public float ShadowPenumbra = 0.0f;
        public float ShadowOffset;
        public Vector3 ShadowPos = new Vector3(0.0f, 0.0f, 0.5f);

        /// <summary>
        /// Runs once per camera that renders this object, which is when Camera.current is available
        /// for the pixel-size step.
        /// </summary>
        void OnWillRenderObject()
        {
            UpdateText();
        }

        void Awake()
        {
            // The messenger listener is used only in play mode; in edit mode, refreshes come from
            // OnEnable, the setters and rendering.
            if(!Application.isPlaying)
            {
                return;
            }
            
            RegisterLangListener();
        }

        void OnDestroy()
        {
            if(!Application.isPlaying)
            {
                return;
            }
            
            UnregisterLangListener();
        }

        /// <summary>
        /// Also runs in edit mode, so the text is filled from translations as soon as the object is
        /// enabled.
        /// </summary>
        void OnEnable()
        {
            OnChangeLangOrKey();        
        }

        void RegisterLangListener()
        {
            Messenger.AddListener<MageAppUILang>("MageAppUIViewEvent.LangUI", OnChangeLangOrKey);
        }

        void UnregisterLangListener()
        {
            // Removal is skipped when the messenger holds no entry for this event name.
            if(!Messenger.eventTable.ContainsKey("MageAppUIViewEvent.LangUI"))
            {
                return;
            }
            
            Messenger.RemoveListener<MageAppUILang>("MageAppUIViewEvent.LangUI", OnChangeLangOrKey);
        }

        public void OnChangeLangOrKey(MageAppUILang newLang)
        {
            // The value is converted with ToString and then used as the language code for the
            // lookup.
            OnChangeLangOrKey(newLang.ToString());
        }

        public void OnChangeLangOrKey(string lang = null)
        {
            // A non-empty Language always wins over the passed code, and with no Language a null
            // argument falls back to TranslationsData.CurrentLanguage. Example: with Language
            // "ja", an event carrying "en" still loads "ja".
            if(string.IsNullOrEmpty(language))
            {
                if(lang == null)
                {
                    lang = TranslationsData.CurrentLanguage;
                }
            }
            else
            {
                lang = language;
            }
            
            string text = null;
            Font font = null;
            // When the lookup fails, the current text, font and object name stay unchanged.
            if(!TranslationsData.Get(lang, key, out text, out font))
            {
                return;
            }

            // Renames the GameObject after the key.
            name = key;

            UpdateText(text, font);
        }

        public void UpdateText()
        {
            UpdateText(null, null);
        }

        /// <summary>
        /// With null text or font, this only refreshes shader properties, the shadow and the parent
        /// fit; both must be given to replace the text.
        /// </summary>
        void UpdateText(string text, Font font)
        {
            var can_update = CacheComponents();
            if(!can_update)
            {
                return;
            }
            
            // Captured before any font material swap, so in this call the fallbacks below and the
            // shadow material come from the material assigned before.
            var shared_mat = normal_rndr.sharedMaterial;
            if(text != null && font)
            {
                normal_text.text = text;
                normal_text.font = font;

                if(font.material)
                {
                    // The material is replaced only when its texture differs from the font's, so a
                    // custom material that already uses the font texture is kept.
                    if(!normal_rndr.sharedMaterial || (normal_rndr.sharedMaterial.mainTexture != font.material.mainTexture))
                    {
                        normal_rndr.sharedMaterial = font.material;
                    }
                }
            }

            var color = overrides.colorOverride ?
                       overrides.color : shared_mat.GetColor("_Color");
            var threshold = overrides.thresholdOverride ?
                           overrides.threshold : shared_mat.GetFloat("_Threshold");
            var border_color = overrides.borderColorOverride ?
                              overrides.borderColor : shared_mat.GetColor("_BorderColor");
            var border_thickness = overrides.borderThicknessOverride ?
                                  overrides.borderThickness : shared_mat.GetFloat("_BorderThickness");
            var anti_alias_size = overrides.antialiasSizeOverride ?
                                 overrides.antialiasSize : shared_mat.GetFloat("_AntialiasSize");

            // Camera.current is set only during rendering, so calls from OnEnable or the setters
            // keep the material or override value.
            if(Camera.current)
            {
                var pixel_xy = ObjectUtils.PixelSize(Camera.current, transform);
                // For square pixels of side a the vector has length a√2, so this yields a; for
                // example, (0.01, 0.01) gives 0.01.
                var pixel_size = pixel_xy.magnitude / Mathf.Sqrt(2.0f);        // normalize.
                // Converts into the text's own units; with characterSize 1 and a radius of 0.5 the
                // divisor is 1, so 0.01 stays 0.01 and becomes the minimum antialias size.
                pixel_size /= normal_text.characterSize * TranslationsData.GetRadius() * 2.0f;    // mesh_size from TextMesh.PrintTextMesh.

                anti_alias_size = Mathf.Max(anti_alias_size, pixel_size);
            }

            // normal tex
            prop_block.Clear();
            // Only overridden values go into the block, so the rest come from the material; the
            // antialias size is always set because it carries the pixel floor.
            if(overrides.colorOverride)
            {
                prop_block.SetColor("_Color", overrides.color);
            }
            if(overrides.thresholdOverride)
            {
                prop_block.SetFloat("_Threshold", overrides.threshold);
            }
            if(overrides.borderColorOverride)
            {
                prop_block.SetColor("_BorderColor", overrides.borderColor);
            }
            if(overrides.borderThicknessOverride)
            {
                prop_block.SetFloat("_BorderThickness", overrides.borderThickness);
            }
            prop_block.SetFloat("_AntialiasSize", anti_alias_size);
            normal_rndr.SetPropertyBlock(prop_block);

            // Both exist only after CacheComponents has found or created the shadow, which
            // requires UseShadow to have been true.
            if(shadow_text && shadow_rndr)
            {
                shadow_text.gameObject.SetActive(UseShadow);

                shadow_text.text = normal_text.text;
                shadow_text.font = normal_text.font;
                shadow_text.offsetZ = normal_text.offsetZ;
                shadow_text.characterSize = normal_text.characterSize;
                shadow_text.lineSpacing = normal_text.lineSpacing;
                shadow_text.anchor = normal_text.anchor;
                shadow_text.alignment = normal_text.alignment;
                shadow_text.tabSize = normal_text.tabSize;
                shadow_text.fontSize = normal_text.fontSize;
                shadow_text.fontStyle = normal_text.fontStyle;
                shadow_text.richText = normal_text.richText;
                // White vertex color leaves the shadow tint to _Color, where the text's vertex
                // alpha is already folded in.
                shadow_text.color = Color.white;
                shadow_rndr.sharedMaterial = shared_mat;
                // The alpha passed is a product of three alphas; for example, material 1, text 0.8
                // and ShadowColor 0.5 give 0.4. All five properties are set below, replacing what
                // the block held for the normal text.
                prop_block.SetColor("_Color", ShadowColor.SetA(color.a * normal_text.color.a * ShadowColor.a));
                // With a threshold of 0.5 and a ShadowOffset of 0.1, the shadow uses 0.4.
                prop_block.SetFloat("_Threshold", threshold - ShadowOffset);
                prop_block.SetColor("_BorderColor", ShadowColor.SetA(border_color.a * ShadowColor.a));
                prop_block.SetFloat("_BorderThickness", border_thickness);
                // The penumbra raises the shadow's antialias size only when it exceeds the value
                // computed for the text.
                prop_block.SetFloat("_AntialiasSize", Mathf.Max(anti_alias_size, ShadowPenumbra));
                shadow_rndr.SetPropertyBlock(prop_block);

                UpdateShadowPos();
            }

            // A parent BelderoUIPrimitive with FitToText receives the text bounds as its TextRect.
            var btn_trans = transform.parent;
            if(btn_trans)
            {
                var btn_prim = btn_trans.GetComponent<BelderoUIPrimitive>();
                if(btn_prim && btn_prim.FitToText)
                {
                    var btn_prim_parent = btn_trans.parent;
                    var btn_prim_local_pos = btn_trans.localPosition;
                    var btn_prim_local_rot = btn_trans.localRotation;
                    var btn_prim_local_scale = btn_trans.localScale;
                    // Renderer bounds are in world space, so the parent is briefly moved to the
                    // root with an identity transform, making those bounds match its own local
                    // frame. The saved parent and local transform are restored afterwards.
                    btn_trans.SetParent(null, false);
                    btn_trans.localPosition = Vector3.zero;
                    btn_trans.localRotation = Quaternion.identity;
                    btn_trans.localScale = Vector3.one;
                    
                    btn_prim.TextRect = normal_rndr.bounds.ToRect();
                    
                    btn_trans.SetParent(btn_prim_parent, false);
                    btn_trans.localPosition = btn_prim_local_pos;
                    btn_trans.localRotation = btn_prim_local_rot;
                    btn_trans.localScale = btn_prim_local_scale;
                }
            }
        }

        /// <summary>
        /// Lazily fills the cached references and returns true when the TextMesh and renderer
        /// exist, with or without a shadow.
        /// </summary>
        bool CacheComponents()
        {
            if(prop_block == null)
            {
                prop_block = new MaterialPropertyBlock();
            }
            
            if(!normal_text)
            {
                normal_text = GetComponent<TextMesh>();
            }
            if(!normal_rndr)
            {
                normal_rndr = GetComponent<Renderer>();
            }

            // already done in Editor
            if(!shadow_text)
            {
                // A shadow is looked up or created only while UseShadow is true; a direct child
                // named "Shadow" with a TextMesh is reused before a new object is made.
                if(UseShadow)
                {
                    shadow_text = FindComponent<TextMesh>("Shadow");
                    if(!shadow_text)
                    {
                        var shadow = new GameObject("Shadow");
                        shadow_text = shadow.AddComponent<TextMesh>();
                    }
                    
                    UpdateShadowPos();
                }
            }
            else if(shadow_text.transform.parent != transform)// not yet in Editor if `shadow_text` is new instance
            {
                // An existing shadow that is not yet a child of this text, such as a new instance,
                // is attached here.
                UpdateShadowPos();
            }

            if(!shadow_rndr && shadow_text)
            {
                shadow_rndr = shadow_text.GetComponent<Renderer>();
                if(!shadow_rndr)
                {
                    // Adds a MeshRenderer when the shadow object has no renderer.
                    shadow_rndr = shadow_text.gameObject.AddComponent<MeshRenderer>();
                }
            }
            
            return normal_text && normal_rndr;
        }

        /// <summary>
        /// Keeps local values when reparenting and then resets them, so the shadow follows this
        /// text with only the ShadowPos offset.
        /// </summary>
        void UpdateShadowPos()
        {
            shadow_text.transform.SetParent(transform, false);
            shadow_text.transform.localPosition = ShadowPos;
            shadow_text.transform.localRotation = Quaternion.identity;
            shadow_text.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Searches direct children only, in child order, and returns the first child with a
        /// matching name (any name when null) that has a T.
        /// </summary>
        T FindComponent<T>(string name = null) where T : UnityEngine.Component
        {
            for(int max = transform.childCount, i = 0; i < max; ++i)
            {
                var t = transform.GetChild(i);
                if(!t)
                {
                    continue;
                }
                
                // The two ifs act as one condition: the name is compared only when one was given.
                if(name != null)
                if(t.name != name)
                {
                    continue;
                }
                
                var ret = t.GetComponent<T>();
                if(ret)
                {
                    return ret;
                }
            }
            return null;
        }
    }
}
