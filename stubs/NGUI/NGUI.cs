// Stands in for NGUI (the UI library): a plain stand-in written for this project, not the library.
// Only the members the game's code calls. Nothing is drawn; UI events arrive as NGUI sends them,
// as OnPress/OnClick messages (SendMessage).
using UnityEngine;

/// <summary>Base of every drawn UI element: its tint and alpha.</summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	/// <summary>The alpha of <see cref="color"/>.</summary>
	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	/// <summary>Name of the atlas sprite shown.</summary>
	public string spriteName;
	/// <summary>Share of the sprite shown, 0..1 (a filled sprite).</summary>
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
}

/// <summary>Lays out its children as a table (nothing is drawn, so nothing to place).</summary>
public class UITable : MonoBehaviour
{
}

/// <summary>The camera that sends UI events; which input kinds it listens to.</summary>
public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
}

public class UIButton : MonoBehaviour
{
	/// <summary>True while the button is held down: from OnPress(true) until OnPress(false).</summary>
	public bool isPressed { get; private set; }

	/// <summary>
	/// As NGUI: a button with a collider is switched through its collider (no collider, no events),
	/// one without through the component itself. A disabled button is no longer pressed.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			if (!value) isPressed = false;
		}
	}

	void OnPress(bool pressed)
	{
		isPressed = pressed && isEnabled;
	}
}
