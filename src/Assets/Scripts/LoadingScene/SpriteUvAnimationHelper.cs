/*
 * Scrolls a UITexture's UV rectangle. Update applies u and v as the rect origin only in frames
 * where either one changed; in those frames it also sets the rect width from the texture's pixel
 * width and pushes twist to the material's _Twist property. UpdateSizeWidth sets the pixel width
 * to the given fraction of 566.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[ExecuteInEditMode]
public class SpriteUvAnimationHelper : MonoBehaviour {
	[Range(0f, 1f)]
	public float u;
	[Range(0f, 1f)]
	public float v;
	public float twist;
	
	private UITexture sprite;
	
	private float _u;
	private float _v;
	
	void Awake () {
		sprite = GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		if(sprite == null){
			return;
		}
		if(_u == u && _v == v){
			return;
		}
		_u = u;
		_v = v;
		
		Rect rect = new Rect(sprite.uvRect);
		rect.x  = _u;
		rect.y = _v;
		// This is integer division, so a 566-pixel width gives 47.
		rect.width = sprite.width/12;
		sprite.uvRect = rect;
		
		sprite.material.SetFloat("_Twist", twist);
	}
	
	public void UpdateSizeWidth(float widthSizeScale){
		if(sprite == null){
			return;
		}
		sprite.width = (int)(widthSizeScale * 566);
	}
}
