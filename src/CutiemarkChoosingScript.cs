/*
 * Builds one toggle per emblem, from index 1 to CMAmount − 1, in a grid of 7 per row; each toggle
 * shows its sprite and passes its index to ChangeCM when its value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CutiemarkChoosingScript : MonoBehaviour {
    int i;

    public GameObject prefab;
    public ToggleGroup _group;

    public CreatingCharacterColor _sc;

    // Use this for initialization
    void Start()
    {
        for (i = 1; i < ManesDatabase.global.CMAmount;i++ )
        {
            GameObject _co = (GameObject)Instantiate(prefab);
            _co.transform.parent = transform;
            _co.GetComponent<Toggle>().group = _group;
            _co.transform.localScale = Vector3.one;
            // Since 259.7 = 7 × 37.1, x = −147.4 + 37.1 × (i mod 7); i = 8 gives row 1, x = −110.3
            // and y = 240.9.
            float _x = -147.4f - 259.7f*Mathf.FloorToInt(i/7) + 37.1f * i;
            float _y = 278 - 37.1f * Mathf.FloorToInt(i / 7);
            _co.transform.localPosition = new Vector3(_x,_y,0);
            _co.transform.Find("Seleciton").GetComponent<Image>().sprite = ManesDatabase.global.MarkSprites[i];
            // Copied because i is a field shared by every delegate.
            int tempint = i;
            _co.GetComponent<Toggle>().onValueChanged.AddListener(delegate {
                ChangeCM(tempint);
            });
        }
    }

    void ChangeCM(int index)
    {
        _sc.ChangeCM(index);
    }

}
