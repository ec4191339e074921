/*
 * An enemy projectile aimed at where the player stood at spawn time. It flies with a constant
 * velocity, hurts the player on contact, and is destroyed on any collision or after LifeTime
 * seconds.
 */
using Assets.Script;
using System;
using UnityEngine;

public class EnemyBulletController : MonoBehaviour
{
    public GameObject Vamkirate;
    public float Speed = 1f;
    private Vector3 _speed;
    private Rigidbody rigidBody;
    public float LifeTime = 2f;
    private float _currentLifeTime;
    public int Damage = 10;

    // Use this for initialization
    void Start()
    {
        // The direction is normalized and scaled to Speed, then given a 1.5 upward boost. Z is
        // zeroed afterwards, so any z offset shortens the planar speed.
        _speed = Vamkirate.transform.position - transform.position;
        _speed.Normalize();
        _speed *= Speed;
        _speed.y += 1.5f;
        _speed.z = 0;
        rigidBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // The velocity is reapplied every frame, so gravity and bounces never bend the path.
        rigidBody.velocity = _speed;
        _currentLifeTime += Time.deltaTime;
        if (_currentLifeTime > LifeTime)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Every collision ends the bullet. Only objects tagged "Player" take damage first.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<Vamkirate>().TakeDamage(Damage, transform.position);
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
