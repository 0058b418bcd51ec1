/*
 * StartText configures the TextMesh, then starts the Rmv coroutine, which fades the object and
 * destroys its parent.
 */
using UnityEngine;
using System.Collections;

public class DamageTextScript : MonoBehaviour {
    public void StartText(string text, Color c, int t = 0){
        GetComponent<TextMesh>().GetComponent<Renderer>().sortingLayerName = "UIText";
        GetComponent<TextMesh>().text = text;
        GetComponent<TextMesh>().color = c;
        StartCoroutine(Rmv());
    }
    private IEnumerator Rmv()
    {
        iTween.FadeTo(gameObject, 0, 1f);
        yield return new WaitForSeconds(1f);
        // Requires a parent transform. The one-second wait matches the fade length, so removal
        // happens as the fade finishes.
        Destroy(gameObject.transform.parent.gameObject);
    }
    private bool e = false;
    private float t = 0f;
    private float speed = 1f;
}
