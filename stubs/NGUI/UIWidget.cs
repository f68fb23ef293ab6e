// Stand-in of NGUI's UIWidget, UIBasicSprite, UISprite, UITexture and UILabel: each keeps its state
// (colour, alpha, depth, size, pivot, sprite, texture, text) and draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public delegate void OnDimensionsChanged();

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	Shader mShader;

	/// <summary>Called when the widget's size changes.</summary>
	public OnDimensionsChanged onChange;
	/// <summary>When set, a BoxCollider on the widget follows its size.</summary>
	public bool autoResizeBoxCollider;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { var c = mColor; c.a = value; mColor = c; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { SetSize(value, mHeight); } }
	public int height { get { return mHeight; } set { SetSize(mWidth, value); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>Alpha times the alpha of the panels above it.</summary>
	public float finalAlpha
	{
		get
		{
			float a = mColor.a;
			for (var t = transform; t != null; t = t.parent)
				foreach (var p in t.gameObject.GetComponents<UIPanel>()) a *= p.alpha;
			return a;
		}
	}
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

	public virtual Material material { get { return null; } set { } }
	public virtual Shader shader
	{
		get
		{
			var m = material;
			if (m != null && m.shader != null) return m.shader;
			return mShader ?? (mShader = Shader.Find("Unlit/Transparent Colored"));
		}
		set { mShader = value; }
	}
	public virtual Vector4 border { get { return Vector4.zero; } set { } }

	protected void SetSize(int w, int h)
	{
		if (w < 2) w = 2;
		if (h < 2) h = 2;
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		if (autoResizeBoxCollider) ResizeCollider();
		onChange?.Invoke();
	}

	internal void ResizeCollider()
	{
		foreach (var box in GetComponents<BoxCollider>())
		{
			box.size = new Vector3(mWidth, mHeight, box.size.z);
			box.center = new Vector3((0.5f - PivotOffset.x) * mWidth, (0.5f - PivotOffset.y) * mHeight, box.center.z);
		}
	}

	/// <summary>Where the pivot sits within the rectangle: (0,0) bottom-left … (1,1) top-right.</summary>
	internal Vector2 PivotOffset
	{
		get
		{
			float x = mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft ? 0f
				: mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight ? 1f : 0.5f;
			float y = mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight ? 0f
				: mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight ? 1f : 0.5f;
			return new Vector2(x, y);
		}
	}

	public virtual void MarkAsChanged() { }
	/// <summary>Sizes the widget to its art (texture or sprite), when the art's size is known.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced, InnerSliced_Mojito }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;

	public virtual Type type { get { return mType; } set { mType = value; } }
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	public override void MakePixelPerfect()
	{
		var data = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (data != null && data.width > 0 && data.height > 0) SetSize(data.width, data.height);
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Vector4 mBorder = Vector4.zero;

	/// <summary>The inner rectangle of the studio's InnerSliced_Mojito type.</summary>
	public Rect _InnerRect = new Rect(0, 0, 100, 100);

	public Texture mainTexture { get { return mTexture ?? (mMat != null ? mMat.mainTexture : null); } set { mTexture = value; } }
	public override Material material { get { return mMat; } set { mMat = value; } }
	public override Vector4 border { get { return mBorder; } set { mBorder = value; } }

	public override void MakePixelPerfect()
	{
		var tex = mainTexture;
		if (tex != null && tex.width > 0 && tex.height > 0) SetSize(tex.width, tex.height);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] UIFont mFont;

	/// <summary>Whether [RRGGBB]-style markup in the text is honoured.</summary>
	public bool supportEncoding = true;
	/// <summary>The studio's switch to the Arial font for text the game font can't show.</summary>
	public bool UseArial;

	public string text
	{
		get { return mText; }
		set
		{
			value = value ?? "";
			if (mText == value) return;
			mText = value;
			onChange?.Invoke();
		}
	}
	/// <summary>The text as shown: without markup when encoding is supported.</summary>
	public string processedText { get { return supportEncoding ? NGUIText.StripSymbols(mText) : mText; } }
	public void SetText(string value) { text = value; }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
}

/// <summary>Stand-in of NGUI's bitmap font asset.</summary>
public class UIFont : Object
{
	public bool isDynamic { get; set; }
}

/// <summary>Stand-in of NGUI's sprite atlas asset: a list of named sprites.</summary>
public class UIAtlas : Object
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public BetterList<string> GetListOfSprites()
	{
		var list = new BetterList<string>();
		foreach (var s in spriteList) if (s != null) list.Add(s.name);
		return list;
	}
	internal UISpriteData GetSprite(string name) { return spriteList.Find(s => s != null && s.name == name); }
}

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
}
