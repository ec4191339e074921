/*
 * When Vamkirate moves past this layer's x position, asks the game once to load the next tile,
 * passing the chosen layer and its sprite width.
 */
using Assets.Script;
using UnityEngine;

namespace Assets{
	public class RepeaterLayer : Layer {
		
		public GameObject nextLayer;
		public LayersEnum CurrentLayer;
		public bool IsTransitionLayer;
		
		
		private SpriteRenderer _renderer;
		private float width;
		private bool hasAlreadyNexted;
		private GameObject _newLayer;
		
		
		void Start () {
			_hasWarnedGame = false;
			// Repeats itself by default; a transition layer hands over to nextLayer from the
			// start.
			_newLayer = gameObject;
			
			if(IsTransitionLayer){
				_newLayer = nextLayer;
			}
			
			_renderer = GetComponent<SpriteRenderer>();
			if(!_renderer){
				_renderer = GetComponentInChildren<SpriteRenderer>();
			}
			
			// Width along x, from this object's renderer or else a child's.
			width = _renderer.bounds.size.x;
			
		}
		
		public void NextStage(){
			
			// Only takes effect if called before Vamkirate crosses, since the request fires once.
			_newLayer = nextLayer;
			hasAlreadyNexted = true;
			
		}
		
		// Update is called once per frame
		void Update () {
			// The flag keeps the request from repeating every later frame.
			if(Vamkirate.transform.position.x > transform.position.x && !_hasWarnedGame ){
				_hasWarnedGame = true;
				
				Assets.Script.Game.Instance.LoadNextTile(transform.position, _newLayer, width, transform.position);
			}
		}
		
	}
	
}
