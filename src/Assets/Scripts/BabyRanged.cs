/*
 * Drives a ranged enemy through a per-frame state machine. It idles until the player is within 10
 * units, then stops and fires bullets on a reload timer. If the player gets more than 15 units
 * ahead it chases, and if the player is 100 units ahead it removes itself. Taking damage pauses it
 * for KnockBackTime and then sends it back to attacking. On death it plays the "Morte" animation
 * and tells Game.Instance to release the canon or dash bonus it carried.
 */
using Assets.Script;
using System;
using UnityEngine;

namespace Assets
{
    public class BabyRanged : Enemy
    {
        public int Damage = 1;
        public float MovingSpeed;
        public float ReloadingTime = 1f;
        public GameObject Bullet;
        public bool HasCanonBuff;
        /// <summary>
        /// Set in Start with a 40% chance, and only when HasCanonBuff is false, so one enemy never
        /// carries both bonuses.
        /// </summary>
        private bool hasDashBonus;
        private float _currentReloadTime;

        private States _currentState;

        public float KnockBackTime;
        private float _currentKnockTime;

        private Animator _animator;
        private bool shoot;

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
            _animator = GetComponentInChildren<Animator>();
            _currentState = States.NormalBehaviour;

            // Starting at ReloadingTime makes the first Attacking frame push the timer past the
            // limit, so the enemy shoots at once on entering that state.
            _currentReloadTime = ReloadingTime;
            _currentLife = InitialLife;
            rigid = GetComponent<Rigidbody>();
            if (!HasCanonBuff)
            {
                // The integer overload returns 0 to 9. Only 6 to 9 pass the check below, which
                // gives 4 chances in 10.
                float randomizator = UnityEngine.Random.Range(0, 10);
                if (randomizator > 5)
                {
                    hasDashBonus = true;
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!Game.Instance.paused)
            {
                // After death, horizontal motion is cancelled while falling is kept, and the
                // object is destroyed once 2 seconds have passed.
                if (onAfterDeath)
                {
                    rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);
                    _afterDeathTime += Time.deltaTime;

                    if (_afterDeathTime > 2)
                    {
                        Destroy(gameObject);
                    }
                }


                if (!Dead)
                {
                    // States without a case here, such as Dying, leave the enemy idle.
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
            int scale;
            if (Vamkirate.transform.position.x > transform.position.x)
                scale = 1;
            else
                scale = -1;

            transform.localScale = new Vector3(scale, transform.localScale.y, transform.localScale.z);

            // The timer is reset only when knockback ends. A second hit during knockback does not
            // restart it, so knockback is not extended.
            _currentKnockTime += Time.deltaTime;

            if (_currentKnockTime > KnockBackTime)
            {
                _currentKnockTime = 0;
                _currentState = States.Attacking;
            }
        }

        /// <summary>
        /// Any hit interrupts the current behaviour and starts knockback.
        /// </summary>
        public override void TakeDamage(int damage, Vector3 position)
        {
            base.TakeDamage(damage, position);
            _currentState = States.TakingDamage;

        }

        public override void DieBullet()
        {
            base.DieBullet();
            _animator.PlayInFixedTime("Morte", 0);
            if (hasDashBonus)
            {
                Game.Instance.UnuseDash();
            }
        }

        public override void Die()
        {
            base.Die();
            _animator.PlayInFixedTime("Morte", 0);
            if (HasCanonBuff)
            {
                Game.Instance.UnuseCanon();
            }
            if (hasDashBonus)
            {
                Game.Instance.UnuseDash();
            }
        }

        void ChasingBehaviour()
        {
            int scale;
            if (Vamkirate.transform.position.x > transform.position.x)
                scale = 1;
            else
                scale = -1;

            transform.localScale = new Vector3(scale, transform.localScale.y, transform.localScale.z);
            // Speed is applied as +MovingSpeed on x whatever the facing, and vertical velocity is
            // set to zero.
            rigid.velocity = new Vector3(MovingSpeed, 0, 0);

            // The test is signed, so a player behind the enemy (negative difference) also triggers
            // attacking.
            if (Vamkirate.transform.position.x - transform.position.x < 10)
            {
                _currentState = States.Attacking;
            }
            if (Vamkirate.transform.position.x - transform.position.x > 100)
            {
                Destroy(gameObject);
            }
        }

        void AttackingBehaviour()
        {
            rigid.velocity = new Vector3(0, rigid.velocity.y, 0);
            _currentReloadTime += Time.deltaTime;

            int scale;
            if (Vamkirate.transform.position.x > transform.position.x)
                scale = 1;
            else
                scale = -1;
            transform.localScale = new Vector3(scale, transform.localScale.y, transform.localScale.z);

            // The flag turns on 0.07 s into each reload cycle and is cleared on every shot.
            if (_currentReloadTime > 0.07 && !shoot)
            {
                shoot = true;
            }

            // With ReloadingTime 1 the enemy fires about once per second while attacking.
            if (_currentReloadTime > ReloadingTime)
            {
                Shoot();
                _currentReloadTime = 0;
                shoot = false;
            }
            // The gap between 10 (start attacking) and 15 (resume chasing) stops the enemy
            // switching states every frame at the boundary.
            if (Vamkirate.transform.position.x - transform.position.x > 15)
            {
                _currentState = States.Chasing;
            }
        }

        void Shoot()
        {
            // The bullet spawns 2 units above the enemy and 1 unit nearer on z. It is given its
            // target and this enemy's damage.
            GameObject bullet = (GameObject)Instantiate(Bullet, transform.position + new Vector3(0, 2f, -1), Quaternion.identity);
            bullet.GetComponent<EnemyBulletController>().Vamkirate = Vamkirate;
            bullet.GetComponent<EnemyBulletController>().Damage = Damage;
        }

        void NormalBehaviour()
        {
            int scale;
            if (Vamkirate.transform.position.x > transform.position.x)
                scale = 1;
            else
                scale = -1;

            transform.localScale = new Vector3(scale, transform.localScale.y, transform.localScale.z);

            // Uses full 3D distance, unlike the x-only checks in the other states.
            if (Vector3.Distance(Vamkirate.transform.position, transform.position) < 10)
            {
                _currentState = States.Attacking;
            }
        }
    }
}
