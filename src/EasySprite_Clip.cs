/*
 * Gives its renderer a new material with the clip shader and pushes the four edge amounts and
 * alpha to it on start and every frame, in edit mode too. OnDisable swaps that material back to
 * Sprites/Default, and OnEnable reruns Start for a fresh material in place of the last one.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Easy Sprites 2D/Clipping")]
public class EasySprite_Clip : MonoBehaviour {

	[Range (0,1)]
	public float _ClipLeft;  
	
	[Range (0,1)]
	public float _ClipRight;  

	[Range (0,1)]
	public float _ClipUp;  
		
	[Range (0,1)]
	public float _ClipDown;  
		
	private Material tempMaterial;

	[Range (0,1)]
	public float _Alpha = 1;  
	
		
	void Start () {
		if (tempMaterial != null) DestroyImmediate (tempMaterial);
		tempMaterial = new Material (Shader.Find ("EasySprite2D/Clip_EasyS2D"));
		GetComponent<Renderer> ().sharedMaterial = tempMaterial;
		// Every value is sent inverted: _ClipLeft 0.25 sends 0.75, and the default 0 sends 1.
		GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipLeft", 1-_ClipLeft);
		GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipRight", 1-_ClipRight);
		GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipUp", 1-_ClipUp);
		GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipDown", 1-_ClipDown);
		GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1-_Alpha);

		}
	
	void Update () {
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1-_Alpha);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipLeft", 1-_ClipLeft);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipRight", 1-_ClipRight);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipUp", 1-_ClipUp);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_ClipDown", 1-_ClipDown);
	}


void OnDestroy() 
{
 // Reverts only when destroyed in the editor, outside play mode and outside a level load.
 if (Application.isPlaying == false && Application.isEditor == true && Application.isLoadingLevel == false)
      {
		GetComponent<Renderer>().sharedMaterial.shader = Shader.Find ("Sprites/Default");
      }
}

void OnDisable() 
{
 // Runs on every disable, including the one before destruction.
 GetComponent<Renderer>().sharedMaterial.shader = Shader.Find ("Sprites/Default");
}


void OnEnable() 
{
Start ();
}
}
