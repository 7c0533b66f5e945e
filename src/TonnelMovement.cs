using UnityEngine;

/// <summary>
/// Scrolls the tunnel texture vertically by Speed units per second.
/// </summary>
public class TonnelMovement : MonoBehaviour 
{
	public GameObject Tonnel;
	public float Speed = 1.0f;
	
	private float _offset;
	private Material _material;
	
	// Use this for initialization
	void Start () 
	{
		// sharedMaterial is changed in place, so every renderer using this material scrolls and
		// gets the shader.
		_material = Tonnel.GetComponent<MeshRenderer>().sharedMaterial;
		_material.shader = Shader.Find("Unlit/Texture");
	}
	
	// Update is called once per frame
	void Update () 
	{
		_offset += Speed * Time.deltaTime;
		// The offset grows without bound; after long play float precision makes the scroll step
		// unevenly.
		_material.SetTextureOffset("_MainTex", new Vector2(0, _offset));
	}
}
