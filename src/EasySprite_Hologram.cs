/*
 * Gives the renderer a material built from the hologram shader, then pushes alpha, distortion and
 * a wrapping time value to it every frame; OnEnable reruns Start, which destroys the last material
 * before making a new one, while OnDisable and editor-time OnDestroy switch the shader back to
 * Sprites/Default.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Easy Sprites 2D/Hologram Additive")]
[ExecuteInEditMode]
public class EasySprite_Hologram: MonoBehaviour {

	/// <summary>
	/// Sent to the shader inverted, so 0.8 here reaches it as 0.2.
	/// </summary>
	[Range(0, 1)]public float _Alpha = 1f;
	[Range(0, 4)]public float Distortion = 1f;
	[Range(0, 3)]public float Speed = 1f;
	/// <summary>
	/// Grows by Speed per second and resets to 0 once it passes 100, so at Speed 2 it wraps after
	/// about 50 seconds.
	/// </summary>
	private float _TimeX;
	private Material tempMaterial;

	private void Start () 
	{
		if (tempMaterial != null) DestroyImmediate (tempMaterial);
		tempMaterial = new Material(Shader.Find ("EasySprite2D/Hologram_EasyS2D"));
		this.GetComponent<Renderer> ().sharedMaterial = tempMaterial;
		this.GetComponent<Renderer> ().sharedMaterial.SetFloat ("_Alpha", 1f - _Alpha);
		_TimeX += Time.deltaTime * Speed;
		if (_TimeX > 100)
			_TimeX = 0;
		this.GetComponent<Renderer> ().sharedMaterial.SetFloat ("_Distortion", Distortion);
		this.GetComponent<Renderer> ().sharedMaterial.SetFloat ("_TimeX", _TimeX);
	}

	// Update is called once per frame


	private void Update () 
	{
		this.GetComponent<Renderer> ().sharedMaterial.SetFloat ("_Alpha", 1f - _Alpha);
		_TimeX += Time.deltaTime * Speed;
		if (_TimeX > 100)
			_TimeX = 0;
		this.GetComponent<Renderer> ().sharedMaterial.SetFloat ("_Distortion", Distortion);
		this.GetComponent<Renderer> ().sharedMaterial.SetFloat ("_TimeX", _TimeX);
	}

	private void OnDestroy(){
		if (!Application.isPlaying  && Application.isEditor && !Application.isLoadingLevel)
		{
			this.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
		}
	}

	private void OnDisable(){
		this.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
	}

	private void OnEnable(){
		// Each re-enable builds a new material instead of reusing the earlier one.
		Start ();
	}

}
