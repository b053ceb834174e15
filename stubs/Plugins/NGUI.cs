// Stand-in for NGUI, the game's UI library: widgets, labels, sprites, panels, scroll views, tables, anchors,
// stretches, position tweens and localization; only the members the game's scripts and the host program use.
using System;
using System.Collections.Generic;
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
		BottomRight,
	}

	public int width = 100;
	public int height = 100;
	public int depth;
	public Pivot pivot = Pivot.Center;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion;
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Moves dragged content back inside the panel; nothing drags it here, so it never leaves and nothing moves
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>
	/// Lays the children out one under another, each as high as its tallest widget
	/// </summary>
	public void Reposition()
	{
		float y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			child.localPosition = new Vector3(0, y, child.localPosition.z);
			y -= Height(child);
		}
	}

	static int Height(Transform t)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		int h = w ? w.height : 0;
		for (int i = 0; i < t.childCount; i++)
			h = Math.Max(h, Height(t.GetChild(i)));
		return h;
	}
}

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
	public Vector2 relativeOffset;
	public bool runOnlyOnce = true;

	/// <summary>
	/// Places the object at relativeOffset times the container's size (the screen's where there is none)
	/// </summary>
	void Update()
	{
		UIWidget w = container ? container.GetComponent<UIWidget>() : null;
		float width = w ? w.width : Screen.width;
		float height = w ? w.height : Screen.height;
		transform.localPosition = new Vector3(relativeOffset.x * width, relativeOffset.y * height, transform.localPosition.z);
		if (runOnlyOnce)
			enabled = false;
	}
}

public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
	}

	public Style style;
	public GameObject container;
	public Vector2 relativeSize = new Vector2(1f, 1f);

	/// <summary>
	/// Sizes the widget to relativeSize of the container's panel clip region
	/// </summary>
	void Update()
	{
		UIWidget w = GetComponent<UIWidget>();
		UIPanel panel = container ? container.GetComponent<UIPanel>() : null;
		if (!w || !panel)
			return;
		if (style == Style.Horizontal || style == Style.Both)
			w.width = (int)(relativeSize.x * panel.baseClipRegion.z);
		if (style == Style.Vertical || style == Style.Both)
			w.height = (int)(relativeSize.y * panel.baseClipRegion.w);
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	/// <summary>
	/// Called when the tween has played to its end
	/// </summary>
	public Action onFinished;

	float factor;

	public void ResetToBeginning()
	{
		factor = 0f;
		transform.localPosition = from;
	}

	public void PlayForward()
	{
		enabled = true;
	}

	void Update()
	{
		factor = Mathf.Clamp(factor + Time.deltaTime / duration, 0f, 1f);
		transform.localPosition = Vector3.Lerp(from, to, factor);
		if (factor >= 1f)
		{
			enabled = false;
			if (onFinished != null)
				onFinished();
		}
	}
}

public class Localization
{
	public static readonly Localization instance = new Localization();

	readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();

	public string currentLanguage { get; set; }

	public void Set(string language, Dictionary<string, string> dictionary)
	{
		languages[language] = dictionary;
	}

	/// <summary>
	/// The current language's text for the key, else the key
	/// </summary>
	public string Get(string key)
	{
		Dictionary<string, string> texts;
		string text;
		if (currentLanguage != null && languages.TryGetValue(currentLanguage, out texts) && texts != null && texts.TryGetValue(key, out text))
			return text;
		return key;
	}
}
