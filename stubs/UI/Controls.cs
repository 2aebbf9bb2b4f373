// Stand-in for the sprite UI toolkit (EZ GUI style): buttons, toggles, scroll lists, sprites, texts
// and the panel manager. Nothing is drawn; each keeps what the game sets so the host can show it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the state the game sets on each control. BringIn switches panels at once, with none of the
/// transitions the toolkit's BringIn plays, exactly as BringInImmediate does.
/// </summary>
public interface IUIObject { }

public delegate void EZValueChangedDelegate( IUIObject obj );

public class UIButton : MonoBehaviour, IUIObject
{
	public object data;
	public object Data { get { return data; } set { data = value; } }
	public Color Color;
	public EZValueChangedDelegate changeDelegate;

	public void SetColor( Color c ) { Color = c; }
	public void SetValueChangedDelegate( EZValueChangedDelegate d ) { changeDelegate = d; }
	// What a click does (the host's only).
	public void Click() { if ( changeDelegate != null ) changeDelegate(this); }
}

public class UIStateToggleBtn : MonoBehaviour
{
	public int StateNum;
	public void SetToggleState( int s ) { StateNum = s; }
}

public class UIScrollList : MonoBehaviour
{
	public List<GameObject> items = new List<GameObject>();

	public void ClearList( bool destroy )
	{
		foreach ( GameObject item in items ) {
			if ( destroy ) Object.Destroy(item);
			else item.transform.parent = null;
		}
		items.Clear();
	}

	public void AddItem( GameObject item )
	{
		item.transform.parent = transform;
		items.Add(item);
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
	public Color Color;
	public void SetColor( Color c ) { Color = c; }
}

public class Sprite : MonoBehaviour
{
	public Color Color;
	public void SetColor( Color c ) { Color = c; }
}

public class PackedSprite : Sprite
{
	public int CurAnimIndex;
	public float width, height;
	public void SetSize( float w, float h ) { width = w; height = h; }
	public void PlayAnim( int index ) { CurAnimIndex = index; }
}

public class UISlider : MonoBehaviour { }

public class UIPanelManager : MonoBehaviour
{
	public GameObject[] panels;
	public GameObject current;

	public void BringIn( string panelName ) { BringInImmediate(panelName); }

	public void BringInImmediate( string panelName )
	{
		if ( current != null ) current.SetActive(false);
		foreach ( GameObject p in panels ) if ( p.name == panelName ) current = p;
		if ( current != null ) current.SetActive(true);
	}
}
