// Replacement for the NGUI plugin: the widgets (labels, sprites, textures), slider, panel and scroll view parts.
using UnityEngine;

/// <summary>Base of everything drawn: a size and a colour; alpha is the colour's a.</summary>
public class UIWidget : MonoBehaviour
{
	public int width = 100, height = 100;
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>No sprite data here, so the size is left as it is.</summary>
	public virtual void MakePixelPerfect()
	{
	}
}

/// <summary>A line of text.</summary>
public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>A sprite from an atlas, by name, with its fill amount.</summary>
public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

/// <summary>A widget showing a whole texture.</summary>
public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>A slider: only its value.</summary>
public class UISlider : MonoBehaviour
{
	public float value;
}

/// <summary>A panel; clipOffset is where its clipped view looks.</summary>
public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

/// <summary>A scrollable view (no dragging here).</summary>
public class UIScrollView : MonoBehaviour
{
}

/// <summary>Marks an object whose drags scroll the given view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
