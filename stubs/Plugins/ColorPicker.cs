/*
 * Plug-in stand-in for the colour picker: it holds the current colour and tells its listeners
 * (onValueChanged) whenever that colour changes.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColorPicker : MonoBehaviour
{
	public class ColorChangedEvent : UnityEvent<Color> { }

	public ColorChangedEvent onValueChanged = new ColorChangedEvent();

	[SerializeField] private Color _color = Color.white;

	public Color CurrentColor
	{
		get { return _color; }
		set
		{
			if (_color == value) return;
			_color = value;
			onValueChanged.Invoke(_color);
		}
	}
}
