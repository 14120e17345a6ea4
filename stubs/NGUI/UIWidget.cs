// Stand-in for the NGUI 3.x UI library (Tasharen): its widgets UIWidget, UILabel, UISprite and UITexture, with only the
// members the game calls. Widgets hold their values; nothing is drawn. An enabled widget under a panel has a draw call
// (UIDrawCall) in UIDrawCall.activeList while it is enabled.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected Material mMat;

	private UIDrawCall mDrawCall;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// the draw call that renders this widget, while it is enabled under a panel
	public UIDrawCall drawCall
	{
		get { return mDrawCall; }
	}

	// nothing is drawn, so there is no pixel to fit
	public virtual void MakePixelPerfect()
	{
	}

	// the widget's rectangle in its own space, placed by its pivot
	internal Vector2 pivotOffset
	{
		get
		{
			float x = (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) ? 0f :
				((mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) ? 1f : 0.5f);
			float y = (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) ? 0f :
				((mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) ? 1f : 0.5f);
			return new Vector2(x, y);
		}
	}

	void OnEnable()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel != null)
		{
			mDrawCall = new UIDrawCall(this, panel);
			UIDrawCall.activeList.Add(mDrawCall);
		}
	}

	void OnDisable()
	{
		if (mDrawCall != null)
		{
			UIDrawCall.activeList.Remove(mDrawCall);
			mDrawCall = null;
		}
	}
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline
	}

	private string mText = "";
	private UIFont mFont;
	private int mFontSize = 16;
	private Effect mEffectStyle = Effect.None;
	private Vector2 mEffectDistance = Vector2.one;
	private Color mEffectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { mEffectDistance = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	// the size the label takes in its own space
	public Vector2 relativeSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}
}

public class UISprite : UIWidget
{
	private string mSpriteName = "";
	private float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	private Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
