/*
 * Moves this body along x at MaxSpeed, stops it while the game is paused, and ends the game on
 * touching a Player-tagged collider.
 */
using Assets.Script;
using UnityEngine;

public class SunController : MonoBehaviour {

	public float MaxSpeed;
	public GameObject vam;
	public float IncreaseSpeedRatio;
	
	private Rigidbody _rigid;
	
	private float _currentSpeed;
	
	void Start () {
		_rigid = GetComponent<Rigidbody>();
		_currentSpeed = 0;
	}
	

	void Update () {
		
		if(!Game.Instance.paused){
			// A negative gap means vam is behind the sun, so it drops to a fifth of MaxSpeed.
			if(this.vam.transform.position.x - this.transform.position.x < 0){
				_currentSpeed = this.MaxSpeed/5;
			}else{
				_currentSpeed = this.MaxSpeed;
			}
			_rigid.velocity = new Vector3(_currentSpeed, 0,0);
		}else{
			_rigid.velocity = new Vector3(0, 0,0);
		}
		
	}
	
	void OnTriggerEnter(Collider col){
		
		if(col.gameObject.tag == "Player"){
			Game.Instance.GameOver();
		}
		
	}
}
