/*
 * Passes each object entering this trigger to Vamkirate.HitEnemy.
 */
using UnityEngine;
using Assets.Script;

namespace Assets
{
	public class VamkirateHit : MonoBehaviour {
		
		public Vamkirate Vamkirate;
		
		void Start () {
			
		}
		

		void OnTriggerEnter(Collider col){
			Vamkirate.HitEnemy(col.gameObject);
		}
		
	}

}
