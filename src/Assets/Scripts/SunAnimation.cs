/*
 * Animates the sun by swapping its material's main texture through sunTextures, one step each time
 * accumulated time exceeds TimePerFrame, wrapping to index 0.
 */
using UnityEngine;

public class SunAnimation : MonoBehaviour {

	public Texture[] sunTextures;
	public float TimePerFrame;
	private int frame;
	private float _currentFrameTime;
	
	private MeshRenderer render;
	private Material mat;
	
	void Start () {
		render = GetComponent<MeshRenderer>();
		mat = render.material;
		_currentFrameTime = 0;
	}
	
	void Update () {
		_currentFrameTime += Time.deltaTime;
		
		if(_currentFrameTime > TimePerFrame){
			// Incremented before use, so the first texture set is index 1, not 0.
			frame++;

			if(frame >= sunTextures.Length){
				frame = 0;
			}

			_currentFrameTime = 0;
			mat.SetTexture("_MainTex", sunTextures[frame]);
		}
	
	}
}
