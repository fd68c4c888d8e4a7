// Stand-in for NGUI: UIRect, UIWidget and its kinds (UIBasicSprite, UISprite, UITexture, UILabel), UIAtlas, UIFont,
// UIDrawCall and UIPanel. Widgets keep their values (text, sprite, colour, alpha, size, depth); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: cached object/transform and an alpha.</summary>
public abstract class UIRect : MonoBehaviour {
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>Width (at least 2); with keepAspectRatio BasedOnWidth the height follows.</summary>
	public int width {
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio); }
	}
	public int height {
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio); }
	}
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	/// <summary>The panel this widget belongs to (the nearest UIPanel at or above it).</summary>
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }
	/// <summary>Nothing is drawn, so a widget has no draw call.</summary>
	public UIDrawCall drawCall { get { return null; } }
	public virtual Texture mainTexture { get { return null; } set { } }

	/// <summary>Fits the BoxCollider (if any) to the widget's rectangle around its pivot.</summary>
	public void ResizeCollider() {
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		int p = (int)mPivot;
		float px = p % 3 == 0 ? 0f : p % 3 == 1 ? 0.5f : 1f, py = p < 3 ? 1f : p < 6 ? 0.5f : 0f;
		box.size = new Vector3(mWidth, mHeight, box.size.z);
		box.center = new Vector3((0.5f - px) * mWidth, (0.5f - py) * mHeight, box.center.z);
	}
	public virtual void MakePixelPerfect() { }
	/// <summary>Visible to the panel when both say so (no culling here).</summary>
	public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel) { return visibleByAlpha && visibleByPanel; }
}

/// <summary>Common base of UISprite and UITexture: kind and fill.</summary>
public abstract class UIBasicSprite : UIWidget {
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected float mFillAmount = 1f;
	public Type type { get { return mType; } set { mType = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

/// <summary>One sprite's entry in an atlas.</summary>
[System.Serializable]
public class UISpriteData {
	public string name = "Sprite";
	public int x, y, width, height;
}

/// <summary>A sprite atlas: a material and its sprites. A blank atlas answers every name with a blank (sizeless) entry.</summary>
public class UIAtlas : MonoBehaviour {
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	public Material spriteMaterial { get { return material; } set { material = value; } }
	public Texture texture { get { return material != null ? material.mainTexture : null; } }
	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }
	public UISpriteData GetSprite(string name) {
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s.name == name) return s;
		UISpriteData blank = new UISpriteData { name = name };
		mSprites.Add(blank);
		return blank;
	}
}

public class UISprite : UIBasicSprite {
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } set { } }
	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }
	/// <summary>Takes the sprite's own size from the atlas (blank entries have none and leave the size as it is).</summary>
	public override void MakePixelPerfect() {
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && sp.width > 0 && sp.height > 0) { mWidth = sp.width; mHeight = sp.height; }
	}
}

public class UITexture : UIBasicSprite {
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	public override Texture mainTexture { get { return mTexture != null ? mTexture : mMat != null ? mMat.mainTexture : null; } set { mTexture = value; } }
	public Material material { get { return mMat; } set { mMat = value; } }
}

/// <summary>A bitmap font (blank: nothing is drawn).</summary>
public class UIFont : MonoBehaviour { }

public class UILabel : UIWidget {
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] bool mApplyGradient;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] int mSpacingY;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	/// <summary>The text as it fits the label after wrapping; nothing is wrapped here, so the whole text.</summary>
	public string ProcessedText { get { return mText; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; if (value != null) mTrueTypeFont = null; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; if (value != null) mFont = null; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
}

/// <summary>A batch of widgets drawn together (never made here: nothing is drawn).</summary>
public class UIDrawCall : MonoBehaviour {
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
	public int renderQueue;
}

public class UIPanel : UIRect {
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] int mSortingOrder;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	/// <summary>Always empty: nothing is drawn.</summary>
	public readonly List<UIDrawCall> drawCalls = new List<UIDrawCall>();

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	/// <summary>Clip rectangle: centre x, y and size z (width), w (height).</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public void SetRect(float x, float y, float width, float height) { mClipRange = new Vector4(x, y, width, height); }
	/// <summary>Size of the clipped area, or of the screen when the panel does not clip.</summary>
	public Vector2 GetViewSize() {
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}
}
