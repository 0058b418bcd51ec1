using UnityEngine;

public class ColorIndicator : MonoBehaviour
{
    CreatingCharacterColor _s;
    HSBColor color;

    void Start()
    {
        color = HSBColor.FromColor(GetComponent<Renderer>().sharedMaterial.GetColor("_Color"));
        transform.parent.BroadcastMessage("SetColor", color);
        _s = GameObject.Find("GM").GetComponent<CreatingCharacterColor>();
    }


    public void ApplyColor(Color ca)
    {
        Color c = ca;
        c.a = 1;
        if (_s.CurrentMode==0)
        {
            _s.CoatColor = c;
        }
        if (_s.CurrentMode == 1)
        {
            _s.ManeColor = c;
        }
        if (_s.CurrentMode == 2)
        {
            _s.EyeColor = c;
        }
        if (_s.CurrentMode == 3)
        {
            _s.ManeColor2 = c;
        }
        _s.RefreshColors();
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
