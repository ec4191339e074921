/*
 * Drives a sword enemy through a per-frame state machine. It chases the player once within 10
 * units and swings when within 3 units on x. The swing damages the player through the Hit child
 * object, which MeleeEnemyHit watches, and it lands at most once per swing. Taking damage freezes
 * the enemy for KnockBackTime, after which it attacks again. On death it plays the "Die"
 * animation, turns 40 degrees, and releases any dash bonus it carried.
 */
using Assets.Script;
using System;
using UnityEngine;

public class MeleeEnemy : Enemy
{
    public int Damage = 1;
    public float MovingSpeed;
    public float ReloadingTime = 1f;
    private float _currentReloadTime;

    private States _currentState;

    private Animator _animator;

    private Animator _animatorPunch;

    private Vamkirate vamController;

    public GameObject Hit;
    public GameObject Model;
    public float KnockBackTime;
    private float _currentKnockTime;
    private bool hasDashBonus;
    private float _attackingTime;

    private enum States
    {
        NormalBehaviour,
        TakingDamage,
        Dying,
        Attacking,
        Chasing,
    }

    // Use this for initialization
    void Start()
    {
        _currentKnockTime = 0;
        _currentState = States.NormalBehaviour;

        // Starting at ReloadingTime makes the first in-range attack frame swing at once.
        _currentReloadTime = ReloadingTime;
        rigid = GetComponent<Rigidbody>();
        // The hitbox starts inactive and is switched on only during part of each swing.
        Hit.SetActive(false);
        _animator = Model.GetComponent<Animator>();
        _animatorPunch = transform.GetChild(0).GetComponent<Animator>();
        vamController = Vamkirate.GetComponent<Vamkirate>();
        _currentLife = InitialLife;
        rigid = GetComponent<Rigidbody>();
        // The integer overload returns 0 to 9, so a dash bonus is carried 4 times in 10.
        float randomizator = UnityEngine.Random.Range(0, 10);
        if (randomizator > 5)
        {
            hasDashBonus = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!Game.Instance.paused)
        {
            if (onAfterDeath)
            {
                rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);
                _afterDeathTime += Time.deltaTime;

                // After death, x motion is cancelled and the object is destroyed once 2 seconds
                // have passed.
                if (_afterDeathTime > 2)
                {
                    Destroy(gameObject);
                }
            }

            if (!Dead)
            {
                switch (_currentState)
                {
                    case States.NormalBehaviour:
                        NormalBehaviour();
                        break;
                    case States.Attacking:
                        AttackingBehaviour();
                        break;
                    case States.Chasing:
                        ChasingBehaviour();
                        break;
                    case States.TakingDamage:
                        TakingDamageBehaviour();
                        break;
                }
            }
        }
    }

    private void TakingDamageBehaviour()
    {
        _currentKnockTime += Time.deltaTime;

        if (_currentKnockTime > KnockBackTime)
        {
            _currentKnockTime = 0;
            _currentState = States.Attacking;
        }
    }

    void ChasingBehaviour()
    {
        _animator.SetBool("Running", true);
        int scale;
        if (Vamkirate.transform.position.x > transform.position.x)
            scale = 1;
        else
            scale = -1;

        transform.localScale = new Vector3(scale, transform.localScale.y, transform.localScale.z);

        // Scale is +1 or -1 toward the player, so the enemy both faces and runs toward them.
        rigid.velocity = new Vector3(scale * MovingSpeed, 0, 0);

        // Attack range is 3 units on x only. Leaving it during a swing sends the enemy back to
        // chasing.
        if (Mathf.Abs(Vamkirate.transform.position.x - transform.position.x) < 3)
        {
            _currentState = States.Attacking;
        }
        if (Vamkirate.transform.position.x - transform.position.x > 100)
        {
            Destroy(gameObject);
        }
    }

    public override void Die()
    {
        base.Die();
        transform.Rotate(new Vector3(0, 40, 0));
        _animator.SetBool("Die", true);
        if (hasDashBonus)
        {
            Game.Instance.UnuseDash();
        }
    }

    public override void DieBullet()
    {
        base.DieBullet();
        transform.Rotate(new Vector3(0, 40, 0));
        _animator.SetBool("Die", true);
        if (hasDashBonus)
        {
            Game.Instance.UnuseDash();
        }
    }

    void AttackingBehaviour()
    {
        _animator.SetBool("Running", false);
        rigid.velocity = new Vector3(0, 0, 0);
        _currentReloadTime += Time.deltaTime;

        if (_currentReloadTime > ReloadingTime)
        {
            // The timer is not reset on this path, so the next time the enemy attacks in range it
            // swings on the first frame.
            if (Mathf.Abs(Vamkirate.transform.position.x - transform.position.x) > 3)
            {
                _currentState = States.Chasing;
                return;
            }
            else
            {
                Attack();

                _currentReloadTime = 0;
            }
        }

        // The hitbox is live from 0.05 s to 0.5 s of each cycle. With ReloadingTime 1 it is on for
        // 0.45 s and off for 0.5 s. Switching it off resets MeleeEnemyHit so the next swing can
        // land again.
        if (_currentReloadTime > 0.05)
        {
            Hit.SetActive(true);
        }

        if (_currentReloadTime > 0.5)
        {
            Hit.SetActive(false);
        }
    }

    public override void TakeDamage(int damage, Vector3 position)
    {
        base.TakeDamage(damage, position);
        _currentState = States.TakingDamage;
    }

    /// <summary>
    /// Called by the Hit child object when its trigger touches the player.
    /// </summary>
    public void AttackVam()
    {
        vamController.TakeDamage(Damage, transform.position);
    }

    private void Attack()
    {
        _animator.Play("SwordAttack");
    }

    void NormalBehaviour()
    {
        _animator.SetBool("Running", false);
        // Unlike the ranged enemy, this enemy starts by chasing rather than attacking.
        if (Vector3.Distance(Vamkirate.transform.position, transform.position) < 10)
        {
            _currentState = States.Chasing;
        }
    }
}
