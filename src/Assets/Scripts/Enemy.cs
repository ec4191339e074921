/*
 * Base enemy that tracks its life, reacts to hits and reports kills to Game. Melee hits knock it
 * away from the attacker, while bullet hits only subtract life. Either path kills it once life
 * drops below zero. The Dead flag keeps the kill score from being awarded twice.
 */
using Assets.Script;
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public int InitialLife;
    public GameObject Vamkirate;
    protected bool onAfterDeath;
    protected float _afterDeathTime;
    protected int _currentLife;
    protected Rigidbody rigid;
    protected bool Dead;

    // Use this for initialization
    void Start()
    {
        _currentLife = InitialLife;
    }



    public virtual void TakeDamage(int damage, Vector3 position)
    {
        int direction;
        // An attacker to the right pushes the enemy left, so a hit from a larger x gives a force
        // of (-200, 600, 0).
        if (position.x > transform.position.x)
            direction = -1;
        else
            direction = 1;

        rigid.velocity = Vector3.zero;
        rigid.AddForce(new Vector3(direction * 200, 600, 0));
        _currentLife -= damage;
        // Death needs life below zero. With InitialLife 3, a 3-point hit leaves the enemy at 0 and
        // still alive.
        if (_currentLife < 0 && !Dead)
        {
            Die();
        }
    }

    public virtual void TakeBulletDamage(int damage, Vector3 position)
    {
        _currentLife -= damage;
        if (_currentLife < 0 && !Dead)
        {
            DieBullet();
        }
    }

    public virtual void DieBullet()
    {
        Dead = true;
        onAfterDeath = true;
        Game.Instance.GainScore();
    }

    public virtual void Die()
    {
        Dead = true;
        rigid.velocity = Vector3.zero;
        // The integer overload of Random.Range excludes its upper bound, so the sideways push lies
        // between -399 and 400.
        rigid.AddForce(new Vector3(400 - UnityEngine.Random.Range(0, 800), 1500, 0));

        Game.Instance.GainScore();
    }

    void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag != "Player" && Dead)
        {
            onAfterDeath = true;
        }
    }
}
