using UnityEngine;

public class VideoController : MonoBehaviour {

	public GameObject[] Points;
	public float TransitionTime;
	public float TimePerFrame;
	private float _currentFrame;
	private int frame;

	void Start () {
		_currentFrame = 2;
	}

	// Update is called once per frame
	void Update () {
		
		_currentFrame += Time.deltaTime;
		
		if(_currentFrame > this.TimePerFrame){
			frame ++;
			if(frame >= Points.Length){
				frame = 0;
				Application.LoadLevel("mainGame");
				return;
			}
			_currentFrame = 0;
			
			
		}
		this.transform.position = Vector3.Lerp(this.transform.position, Points[frame].transform.position, TransitionTime);
		
		
	
	}
}
