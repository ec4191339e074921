/*
 * Glides this object toward each Points entry in turn, switching target every TimePerFrame
 * seconds, then loads the mainGame scene after the last point.
 */
using UnityEngine;

public class VideoController : MonoBehaviour {

	public GameObject[] Points;
	public float TransitionTime;
	public float TimePerFrame;
	private float _currentFrameTime;
	private int frame;

	void Start () {
		// Starting at 2 means that if TimePerFrame is below 2 the first Update jumps straight to
		// Points[1].
		_currentFrameTime = 2;
	}

	// Update is called once per frame
	void Update () {
		
		_currentFrameTime += Time.deltaTime;
		
		if(_currentFrameTime > this.TimePerFrame){
			frame ++;
			if(frame >= Points.Length){
				frame = 0;
				Application.LoadLevel("mainGame");
				return;
			}
			_currentFrameTime = 0;
			
			
		}
		// Each frame covers the fraction TransitionTime of the remaining distance, so movement
		// slows as the target nears.
		this.transform.position = Vector3.Lerp(this.transform.position, Points[frame].transform.position, TransitionTime);
		
		
	
	}
}
