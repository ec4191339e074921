using UnityEngine;

public class SunAnimation : MonoBehaviour {

	public Texture[] sunTextures;
	public float TimePerFrame;
	private int frame;
	private float _currenFrameTime;
	
	private MeshRenderer render;
	private Material mat;
	
	void Start () {
		render = GetComponent<MeshRenderer>();
		mat = render.material;
		_currenFrameTime = 0;
	}
	
	void Update () {
		_currenFrameTime += Time.deltaTime;
		
		if(_currenFrameTime > TimePerFrame){
			frame++;

			if(frame >= sunTextures.Length){
				frame = 0;
			}

			_currenFrameTime = 0;
			mat.SetTexture("_MainTex", sunTextures[frame]);
		}
	
	}
}
