/*
 * A MonoBehaviour component with no fields and empty Start and Update methods.
 */
using UnityEngine;

namespace Assets{
	public class VamkirateGround : MonoBehaviour {
		
		void Start () {
			
		}
		
		void Update () {
			
		}
	}

}
