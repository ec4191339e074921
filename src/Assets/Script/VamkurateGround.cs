using UnityEngine;

namespace Assets{
	public class VamkurateGround : MonoBehaviour {
		
		void Start () {
			
		}
		
		void Update () {
			
		}
	}

}
