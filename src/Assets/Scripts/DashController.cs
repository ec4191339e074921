/*
 * While the dash is active, anything tagged "Enemy" that it touches takes 5 damage from the dash's
 * position.
 */
using UnityEngine;

public class DashController : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            col.gameObject.GetComponent<Enemy>().TakeDamage(5, transform.position);
        }
    }
}
