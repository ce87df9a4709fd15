/*
 * Draws a rounded, bordered, gradient-filled quad on a SkinnedMeshRenderer, in the editor as well
 * as at runtime. Each time the object is about to render, UpdateBody runs. It first calls
 * CacheComponents to create any missing collider, property block or shadow child. It then works
 * out local bounds from either Center/Size or TextRect and adds room for extrusion. Those bounds
 * are pushed into the collider and the renderer, and shader values are written through a
 * MaterialPropertyBlock. A shadow child, if present, gets the same material and mesh, with a
 * widened quad, a softened edge and its colours replaced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Beldero.Utils
{
	[RequireComponent(typeof(SkinnedMeshRenderer))]
	[ExecuteInEditMode]
	public class BelderoUIPrimitive : MonoBehaviour
	{

		public enum ColliderTypes
		{
			None,
			Box,
			Capsule,		
		}

		/// <summary>
		/// Each flag decides whether its paired value replaces the material's own property; a value
		/// whose flag is false is ignored.
		/// </summary>
		[Serializable]
		public class OverrideParams
		{
			public bool mainTextureOverride;
			public Texture mainTexture;

			public bool borderColorOverride;
			public Color borderColor;

			public bool borderRadiusOverride;
			public float borderRadius;

			public bool borderThicknessOverride;
			public float borderThickness;

			public bool antialiasSizeOverride;
			public float antialiasSize;

			public bool gradientXYWHOverride;
			public Vector4 gradientXYWH;

			public bool gradientAngleOverride;
			public float gradientAngle;

			public bool gradientColor0Override;
			public Color gradientColor0;

			public bool gradientColor1Override;
			public Color gradientColor1;
		}

		public Vector2 Center = Vector2.zero;
		public Vector2 Size = Vector2.one * 100.0f;

		public bool FitToText;
		public Vector2 FitToTextMargin = Vector2.zero;
		/// <summary>
		/// In FitToText mode this rect drives Center and Size; otherwise UpdateBody copies Center
		/// and Size into it.
		/// </summary>
		[HideInInspector]
		public Rect TextRect = new Rect();

		public ColliderTypes ColliderType;

		public bool UseShadow;
		public float ShadowPenumbra;
		public Color ShadowColor = new Color(0f, 0f, 0f, 0.5f);
		public float ShadowOffset;
		/// <summary>
		/// Local position of the shadow child, reapplied on every UpdateBody call.
		/// </summary>
		public Vector3 ShadowPos = new Vector3(0f, 0f, 0.5f);

		public float ExtrudeOffset;
		public float ExtrudeScale;
		public Vector2 ExtrudeUV = Vector2.zero;

		public OverrideParams overrides;

		private MaterialPropertyBlock prop_block = null;

		private BoxCollider box_collider;
		private CapsuleCollider capsule_collider;

		private SkinnedMeshRenderer normal_rndr;
		private SkinnedMeshRenderer shadow_rndr;

		private Bounds bounds = new Bounds();

		/// <summary>
		/// Runs once per camera that renders the object, so bounds and shader values follow
		/// inspector edits without a separate update loop.
		/// </summary>
		private void OnWillRenderObject()
		{
			this.UpdateBody();
		}

		private void CacheComponents()
		{
			if(this.prop_block == null)
			{
				this.prop_block = new MaterialPropertyBlock();
			}

			if(!this.normal_rndr)
			{
				this.normal_rndr = this.GetComponent<SkinnedMeshRenderer>();		
			}

			// Switching collider type removes every 3D and 2D collider on the object, including
			// ones added by hand, before adding the new one.
			if(this.ColliderType == ColliderTypes.Box)
			{
				if(!this.box_collider)
				{
					this.DestroyAllComponents<Collider>();
					this.DestroyAllComponents<Collider2D>();
					this.box_collider = this.gameObject.AddComponent<BoxCollider>();
				}
			}
			else if(this.ColliderType == ColliderTypes.Capsule)
			{
				if(!this.capsule_collider)
				{
					this.DestroyAllComponents<Collider>();
					this.DestroyAllComponents<Collider2D>();
					this.capsule_collider = this.gameObject.AddComponent<CapsuleCollider>();
				}
			}
			else
			{
				// With None selected, colliders are removed only when this component still holds a
				// reference to one it created.
				if(this.box_collider != null || this.capsule_collider != null)
				{
					this.DestroyAllComponents<Collider>();
					this.DestroyAllComponents<Collider2D>();
					this.box_collider = null;
					this.capsule_collider = null;
				}
			}

			// The shadow is looked up among direct children by the name "Shadow" before a new one
			// is made, so a shadow saved with the object is reused. Turning UseShadow off later
			// does not remove an existing shadow.
			if(!this.shadow_rndr)
			{
				if(this.UseShadow)
				{
					this.shadow_rndr = this.FindComponent<SkinnedMeshRenderer>("Shadow");
					if(!this.shadow_rndr)
					{
						var shadow_ga = new GameObject("Shadow");
						this.shadow_rndr = shadow_ga.AddComponent<SkinnedMeshRenderer>();
					}
					this.UpdateShadowPos();
				}
			}
			else if(this.shadow_rndr.transform.parent != this.transform)
			{
				this.UpdateShadowPos();
			}
		}

		private void UpdateShadowPos()
		{
			this.shadow_rndr.transform.SetParent(this.transform, false);
			this.shadow_rndr.transform.localPosition = this.ShadowPos;
			this.shadow_rndr.transform.localRotation = Quaternion.identity;
			this.shadow_rndr.transform.localScale = Vector3.one;
		}

		public void UpdateBody()
		{
			this.CacheComponents();

			var mat = this.normal_rndr.sharedMaterial;
			var extrude = new Vector4(
				this.ExtrudeUV.x, this.ExtrudeUV.y,
				this.ExtrudeOffset, this.ExtrudeScale);

			// How far extrusion reaches past the quad, never negative; e.g. ExtrudeOffset 2 and
			// ExtrudeScale 4 give 2 + |4 * 0.5| = 4.
			float extrude_link = Mathf.Max(
				this.ExtrudeOffset + Mathf.Abs(this.ExtrudeScale * 0.5f),
				0f);

			if(this.FitToText)
			{
				// Fit-to-text overwrites the inspector's Center and Size with the text rect.
				this.Center = this.TextRect.center;
				this.Size = this.TextRect.size;

				this.bounds.center = this.TextRect.center;
				this.bounds.size = this.TextRect.size;

				float text_border_radius = !this.overrides.borderRadiusOverride ? mat.GetFloat("_BorderRadius") : this.overrides.borderRadius;

				// r(1 - 1/√2) is how far the 45-degree point of a corner arc of radius r lies
				// inside the square corner. Adding it on each side lets the rounded corner clear
				// the text corner. With r = 10 and no margin, a 100-wide rect grows by about 2.93
				// each side to about 105.86.
				var extra = (text_border_radius *
					(1f - 1f / Mathf.Sqrt(2f)) *
					(Vector2.one + this.FitToTextMargin));

				// Neither side may be smaller than the diameter 2r, so the two corner arcs always
				// fit.
				this.bounds.size = new Vector3(
					Mathf.Max(this.bounds.size.x + extra.x * 2f, text_border_radius * 2f),
					Mathf.Max(this.bounds.size.y + extra.y * 2f, text_border_radius * 2f),
					0f);
			}
			else
			{
				this.TextRect.center = this.Center;
				this.TextRect.size = this.Size;

				this.bounds.center = this.Center;
				this.bounds.size = this.Size;
			}

			// Adds the extrusion reach to both axes and gives the bounds a thin 0.1 depth; with
			// the example reach of 4, a 100 x 40 quad becomes 104 x 44.
			this.bounds.size = new Vector3(
				this.bounds.size.x + extrude_link,
				this.bounds.size.y + extrude_link,
				0.1f);

			// With offset 2 and scale 4 this makes extrude.z = 2 - (4 - 1) = -1.
			extrude.z -= (extrude_link - Mathf.Abs(this.ExtrudeScale * 0.25f));

			if(this.ColliderType == ColliderTypes.Box)
			{
				this.box_collider.center = this.bounds.center;
				this.box_collider.size = this.bounds.size;
			}
			else if(this.ColliderType == ColliderTypes.Capsule)
			{
				this.capsule_collider.center = this.bounds.center;
				// The capsule's length axis takes the bounds extent along that axis, and the other
				// axis sets the diameter. A Z-axis capsule has height 0, so it lies flat with a
				// radius covering the larger side.
				if(this.capsule_collider.direction == 0) // capsule on the X axis
				{
					this.capsule_collider.height = this.bounds.size.x;
					this.capsule_collider.radius = this.bounds.size.y * 0.5f;
				}
				else if(this.capsule_collider.direction == 1) // capsule on the Y axis
				{
					this.capsule_collider.height = this.bounds.size.y;
					this.capsule_collider.radius = this.bounds.size.x * 0.5f;
				}
				else // capsule on the Z axis
				{
					this.capsule_collider.height = 0f;
					this.capsule_collider.radius = Mathf.Max(this.bounds.size.x, this.bounds.size.y) * 0.5f;
				}
			}

			// The effective values, override or material, are read here because the shadow derives
			// its radius and colour alphas from them.
			var border_color =			!this.overrides.borderColorOverride ?			mat.GetColor("_BorderColor") 			: this.overrides.borderColor;
			var border_radius =			!this.overrides.borderRadiusOverride ?			mat.GetFloat("_BorderRadius")			: this.overrides.borderRadius;
			var border_thickness =		!this.overrides.borderThicknessOverride ?		mat.GetFloat("_BorderThickness")		: this.overrides.borderThickness;
			var gradient_color0 =		!this.overrides.gradientColor0Override ?		mat.GetColor("_Gradient0") 				: this.overrides.gradientColor0;
			var gradient_color1 =		!this.overrides.gradientColor1Override ?		mat.GetColor("_Gradient1") 				: this.overrides.gradientColor1;
			var antialias_size =		!this.overrides.antialiasSizeOverride ?			mat.GetFloat("_AntialiasSize")			: this.overrides.antialiasSize;

			// Camera.current is set only during rendering. The antialias width is kept at least as
			// wide as the pixel size from ObjectUtils.PixelSize, taken as its magnitude divided by
			// √2, so a vector of (1, 1) gives 1.
			if(Camera.current)
			{
				var pixel_size = ObjectUtils.PixelSize(Camera.current, this.transform).magnitude / Mathf.Sqrt(2f);
				antialias_size = Mathf.Max(antialias_size, pixel_size);
			}

			this.normal_rndr.localBounds = this.bounds;
			this.normal_rndr.updateWhenOffscreen = true;
			// Clearing first means a property whose override was switched off falls back to the
			// material's value.
			this.prop_block.Clear();

			if(this.overrides.mainTextureOverride && this.overrides.mainTexture)
			{
				this.prop_block.SetTexture("_MainTex", this.overrides.mainTexture);
			}

			if(this.overrides.borderColorOverride)
			{
				this.prop_block.SetColor("_BorderColor", this.overrides.borderColor);
			}

			if(this.overrides.borderRadiusOverride)
			{
				this.prop_block.SetFloat("_BorderRadius", this.overrides.borderRadius);
			}

			if(this.overrides.borderThicknessOverride)
			{
				this.prop_block.SetFloat("_BorderThickness", this.overrides.borderThickness);
			}

			if(this.overrides.gradientXYWHOverride)
			{
				this.prop_block.SetVector("_GradientXYWH", this.overrides.gradientXYWH);
			}

			if(this.overrides.gradientAngleOverride)
			{
				this.prop_block.SetFloat("_GradientA", this.overrides.gradientAngle);
			}

			if(this.overrides.gradientColor0Override)
			{
				this.prop_block.SetColor("_Gradient0", this.overrides.gradientColor0);
			}

			if(this.overrides.gradientColor1Override)
			{
				this.prop_block.SetColor("_Gradient1", this.overrides.gradientColor1);
			}

			this.prop_block.SetVector("_QuadXYWH", new Vector4(
				this.bounds.center.x, this.bounds.center.y,
				this.bounds.size.x, this.bounds.size.y));
			
			// Antialias size and extrusion are always written, even without overrides, because
			// both can differ from the material.
			this.prop_block.SetFloat("_AntialiasSize", antialias_size);
			this.prop_block.SetVector("_Extrude", extrude);

			this.normal_rndr.SetPropertyBlock(this.prop_block);

			// The same block is rewritten for the shadow, so the main texture, gradient rect and
			// gradient angle overrides set above also apply to the shadow.
			if(this.shadow_rndr)
			{
				this.shadow_rndr.localBounds = this.bounds;
				this.shadow_rndr.updateWhenOffscreen = true;
				this.shadow_rndr.sharedMaterial = mat;
				this.shadow_rndr.sharedMesh = this.normal_rndr.sharedMesh;
				
				// The shadow quad grows by ShadowOffset on every side, and its corner radius grows
				// by the same amount to stay concentric.
				this.prop_block.SetVector("_QuadXYWH", new Vector4(
					this.bounds.center.x,
					this.bounds.center.y,
					this.bounds.size.x + this.ShadowOffset * 2f,
					this.bounds.size.y + this.ShadowOffset * 2f));

				this.prop_block.SetFloat("_BorderRadius", border_radius + this.ShadowOffset);
				this.prop_block.SetFloat("_BorderThickness", border_thickness);

				// ShadowPenumbra acts as a wider antialias edge, blurring the outline.
				this.prop_block.SetFloat("_AntialiasSize",
					Mathf.Max(antialias_size, this.ShadowPenumbra));

				// Every colour takes ShadowColor and its alpha becomes the product of the source
				// alpha and ShadowColor's alpha. Transparent parts of the shape therefore stay
				// transparent in the shadow.
				this.prop_block.SetColor("_BorderColor", this.ShadowColor.SetA(border_color.a * this.ShadowColor.a));
				this.prop_block.SetColor("_Gradient0", this.ShadowColor.SetA(gradient_color0.a * this.ShadowColor.a));
				this.prop_block.SetColor("_Gradient1", this.ShadowColor.SetA(gradient_color1.a * this.ShadowColor.a));

				this.prop_block.SetVector("_Extrude", extrude);

				this.shadow_rndr.SetPropertyBlock(this.prop_block);

				this.UpdateShadowPos();
			}
		}

		private void DestroyAllComponents<T>() where T : Component
		{
			List<T> cs = new List<T>();
			base.GetComponents<T>(cs);
			foreach(var c in cs)
			{
				// Outside play mode, under ExecuteInEditMode, Destroy is not allowed, so
				// DestroyImmediate is used.
				if(Application.isPlaying)
				{
					UnityEngine.Object.Destroy(c);
				}
				else
				{
					UnityEngine.Object.DestroyImmediate(c);
				}
			}
		}

		/// <summary>
		/// Searches only direct children, in order, and returns the first one matching the name
		/// (any name when null) that has a T; it returns null if none does.
		/// </summary>
		private T FindComponent<T>(string name = null) where T : Component
		{
			int count = this.transform.childCount;
			for(int i = 0; i < count; i += 1)
			{
				var t = this.transform.GetChild(i);
				if(t)
				{
					if(name == null || t.name == name)
					{
						var c = t.GetComponent<T>();
						if(c)
						{
							return c;
						}
					}
				}
			}
			return null;
		}
	}
}
