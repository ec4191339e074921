/*
 * Declares the LayersEnum layer names and the ScenarioType scenario kinds.
 */
using UnityEngine;
namespace Assets.Script {
	public enum LayersEnum {
		Mid,
		Back1,
		Back2,
		Back3
	}
	
	public enum ScenarioType {
		Harbor, Village, Forest
	
	}
	
}
