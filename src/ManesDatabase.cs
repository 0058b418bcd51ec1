/*
 * Holds sprite arrays set in the Inspector; global exposes the last awakened instance, which
 * survives scene loads.
 */
using UnityEngine;

public class ManesDatabase : MonoBehaviour {

	public int Amount;
	public int CMAmount;
	public Sprite[] ManeSprites;
	public Sprite[] TailSprites;
	public Sprite[] MarkSprites;
	public Sprite[] BackSprites;
	public static ManesDatabase global;
	
	void Awake() {
		global=this;
		DontDestroyOnLoad(this);
	}

}
