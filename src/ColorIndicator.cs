/*
 * Holds the picker's working HSB color, which the SetHue and SetSaturationBrightness messages
 * update. It writes an applied color into CreatingCharacterColor according to its CurrentMode.
 * Start reads the starting color from the shared material and broadcasts it to the sibling
 * controls.
 */
using UnityEngine;

public class ColorIndicator : MonoBehaviour
{
    CreatingCharacterColor _creator;
    HSBColor color;

    void Start()
    {
        color = HSBColor.FromColor(GetComponent<Renderer>().sharedMaterial.GetColor("_Color"));
        transform.parent.BroadcastMessage("SetColor", color);
        _creator = GameObject.Find("GM").GetComponent<CreatingCharacterColor>();
    }


    public void ApplyColor(Color ca)
    {
        Color c = ca;
        // Alpha is forced to 1, so a transparent color is never stored.
        c.a = 1;
        // Mode 0 sets the coat, 1 the mane, 2 the eyes and 3 the second mane color. Any other mode
        // changes nothing but still refreshes.
        if (_creator.CurrentMode==0)
        {
            _creator.CoatColor = c;
        }
        if (_creator.CurrentMode == 1)
        {
            _creator.ManeColor = c;
        }
        if (_creator.CurrentMode == 2)
        {
            _creator.EyeColor = c;
        }
        if (_creator.CurrentMode == 3)
        {
            _creator.ManeColor2 = c;
        }
        _creator.RefreshColors();
        // sharedMaterial changes the material asset for every renderer using it. The value written
        // is the working HSB color, not ca.
        GetComponent<Renderer>().sharedMaterial.SetColor("_Color", color.ToColor());
    }

    void SetHue(float hue)
    {
        color.h = hue;
    }

    void SetSaturationBrightness(Vector2 sb)
    {
        color.s = sb.x;
        color.b = sb.y;
    }
}
