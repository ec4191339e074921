using UnityEngine;

public class BackMenuController : MonoBehaviour
{
    public float SpeedRotation;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0,0, SpeedRotation * Time.deltaTime));
    }
}
