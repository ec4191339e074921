/*
 * Fetches this object's Image component at start and keeps it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TesteLifebar : MonoBehaviour {

	Image image;

	void Start () {
		image = GetComponent<Image>();
	}

	void Update () {
		
	}
}
