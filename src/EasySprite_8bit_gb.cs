/*
 * Gives its renderer a new material with the 8BitGB shader and pushes alpha, size and offset to it
 * on start and every frame, in edit mode too. Disabling sets that material's shader back to
 * Sprites/Default, and enabling reruns Start to make a fresh material in place of the last one.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Easy Sprites 2D/8 Bits - GB")]
public class EasySprite_8bit_gb : MonoBehaviour {

private Material tempMaterial;

	[Range (0,1)]
	public float _Alpha = 1;  
	
	[Range (0,10)]
	public float _Size = 1;  
	
	[Range (0,10)]
	public float _Offset = 1;  
	
	void Start () {
		if (tempMaterial != null) DestroyImmediate (tempMaterial);
		tempMaterial = new Material (Shader.Find ("EasySprite2D/8BitGB_EasyS2D"));
		GetComponent<Renderer> ().sharedMaterial = tempMaterial;
		// The shader receives the inverse: _Alpha 1 sends 0.
		GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1-_Alpha);
		GetComponent<Renderer>().sharedMaterial.SetFloat("_Size", _Size);
		// _Offset is sent as _Offset2.
		GetComponent<Renderer>().sharedMaterial.SetFloat("_Offset2", _Offset);
		}
	
	void Update () {
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1-_Alpha);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Size", _Size);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Offset2", _Offset);
	}


void OnDestroy() 
{
 // Only in the editor, outside play mode and not during a level load.
 if (Application.isPlaying == false && Application.isEditor == true && Application.isLoadingLevel == false)
      {
		GetComponent<Renderer>().sharedMaterial.shader = Shader.Find ("Sprites/Default");
      }
}

void OnDisable() 
{
 GetComponent<Renderer>().sharedMaterial.shader = Shader.Find ("Sprites/Default");
}


void OnEnable() 
{
Start ();
}
}
