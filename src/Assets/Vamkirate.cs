/*
 * Controls the player character. FixedUpdate, skipped while Game is paused, runs one behaviour for
 * the current state. In the normal state each physics step reads keyboard input for jumping,
 * horizontal movement and melee or rifle attacks, checks the ground with a raycast and ticks the
 * rifle cooldown, unless a canon shot sequence is running. A melee attack enables the Hit object
 * and locks movement for AttackCoolDown; a dash moves at DashitSpeed for DashTime, then returns to
 * normal. Damage, dash, canon and item sound are triggered from outside through public methods,
 * and damage taken and dash use are reported to Game.
 */
using UnityEngine;
using Assets.Script;

namespace Assets.Script {
    public class Vamkirate : MonoBehaviour {

        public AudioClip bladeAttack;
        public AudioClip shoot;
        public AudioClip pegoItem;
        public AudioClip bladeAttackScream;
        public AudioClip tomandoDano;
        public AudioClip jump;
        public AudioClip death;
        public AudioClip dash;

        enum States {
            NormalBehaviour,
            TakingDamage,
            Dying,
            AttackingMelee,
            AttackingRange,
            Dashing
        };

        public float JumpStrength;
        public float MaxJumpTime;
        /// <summary>
        /// TakeDamage stores the negated value in _currentSlowEffect, which Movement applies for
        /// SlowTime seconds; with VerticalSpeed 10 and SlowEffect 4 the player runs at 6 in either
        /// direction.
        /// </summary>
        public float SlowEffect;
        public float SlowTime;
        public float VerticalSpeed;

        public int StrongDamage;
        public int WeakDamage;

        public float AttackCoolDown;
        public float RangeAttackCoolDown;

        public GameObject Hit;
        public GameObject Dashit;
        public GameObject Bullet;
        public GameObject CanonBullet;
        public GameObject Model;

        public int InitialLife;

        public float DashTime;
        public float DashitSpeed;
        private AudioSource _audioSource;
        private float _dashTime;
        private int _currentDamage;
        private bool _canJump;
        private CapsuleCollider _collider;
        private float _currentSlowEffect;
        private float _currentSlowTime;
        private Vector2 _currentSpeed;
        private float _halfColliderHeight;
        private float _initialZ;
        private float _jumpTimer;
        private bool _onGround;
        private Rigidbody _rigidbody;
        private bool _startedJump;
        private States _state;

        private float _currentAttackCoolDown;
        private float _currentRangeAttackCoolDown;

        private bool releaseMeleeHitKey;
        private bool releaseRangeHitKey;
        private bool canShoot;

        private Animator _animator;
        private bool ShotingCanon;
        private bool hasShotCanon = false;
        private float _reloadingCanonTime;

        void Start() {
            canShoot = true;

            _audioSource = GetComponent<AudioSource>();

            _state = States.NormalBehaviour;
            _rigidbody = GetComponent<Rigidbody>();
            _collider = GetComponent<CapsuleCollider>();
            _animator = GetComponent<Animator>();
            _currentSpeed = new Vector2(0.0f, 0.0f);

            // Replaces the animator fetched above, so the Model's Animator is the one used
            // throughout.
            _animator = Model.GetComponent<Animator>();
            _onGround = false;
            _startedJump = false;
            _halfColliderHeight = _collider.bounds.size.y / 2;
            _initialZ = transform.position.z;
            _currentSlowTime = 0;
            _currentSlowEffect = 0;
            _jumpTimer = 0;
            _currentDamage = WeakDamage;
            releaseMeleeHitKey = false;
            releaseRangeHitKey = false;
            hasShotCanon = false;
        }

        public void PlayItemSound() {
            _audioSource.PlayOneShot(pegoItem);
        }

        public void Die() {
            _audioSource.PlayOneShot(death);
            _animator.PlayInFixedTime("Die", 0);
        }

        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so every timer below advances
        /// in physics steps. While paused only horizontal velocity is cleared, so the player can
        /// still fall.
        /// </summary>
        void FixedUpdate() {
            if (!Game.Instance.paused) {
                switch (_state) {
                    case States.NormalBehaviour:
                        NormalBehaviour();
                        break;
                    case States.AttackingMelee:
                        AttackMeleeBehaviour();
                        break;
                    case States.Dashing:
                        DashingBehaviour();
                        break;
                    default:
                        break;
                }
            }
            else {
                _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
            }
        }

        private void DashingBehaviour() {
            // Dash direction follows the facing sign stored in localScale.x.
            _rigidbody.velocity = new Vector3(DashitSpeed * transform.localScale.x, _rigidbody.velocity.y, _rigidbody.velocity.z);
            _dashTime += Time.deltaTime;
            if (_dashTime > DashTime) {
                Game.Instance.LoseDash();
                Dashit.SetActive(false);
                _dashTime = 0;
                _state = States.NormalBehaviour;
            }
        }

        /// <summary>
        /// _dashTime is zeroed only when a dash ends, so calling this mid-dash does not extend the
        /// dash.
        /// </summary>
        public void UseDash() {
            _audioSource.PlayOneShot(dash);
            Dashit.SetActive(true);
            _state = States.Dashing;
        }

        void AttackRangeBehaviour() {
            // The cooldown counts only while a shot is pending, so it always restarts from zero
            // after a shot.
            if (!canShoot) {
                _currentRangeAttackCoolDown += Time.deltaTime;
                if (_currentRangeAttackCoolDown > RangeAttackCoolDown) {
                    _currentRangeAttackCoolDown = 0;
                    canShoot = true;
                }
            }
        }

        void Shoot() {
            _animator.PlayInFixedTime("CarabinaAtak", 0);
            canShoot = false;
            GameObject bullet = (GameObject)(Instantiate(Bullet, transform.position + new Vector3(1, 2, 0), Quaternion.identity));
            // The spawn offset of +1 on x ignores facing, while the velocity sign follows it;
            // speed comes from the prefab's Bullet.SpeedX.
            bullet.GetComponent<Rigidbody>().velocity = new Vector3(transform.localScale.x * bullet.GetComponent<Bullet>().SpeedX, 0, 0);
        }



        /// <summary>
        /// Only starts the sequence; NormalBehaviour spawns the canon bullet later. canShoot stays
        /// false until the rifle cooldown runs after the sequence ends, since AttackRangeBehaviour
        /// is skipped meanwhile.
        /// </summary>
        public void ShootCanon() {
            _animator.PlayInFixedTime("Canon", 0);
            canShoot = false;
            ShotingCanon = true;
        }

        void AttackMeleeBehaviour() {
            _currentAttackCoolDown += Time.deltaTime;

            if (_currentAttackCoolDown > AttackCoolDown) {
                _currentAttackCoolDown = 0;
                _state = States.NormalBehaviour;
            }

            // The hitbox turns off after 0.2 s or within the last 0.05 s of the cooldown,
            // whichever comes first; with AttackCoolDown 0.15 it turns off once the timer passes
            // 0.1.
            if (_currentAttackCoolDown > 0.2 || _currentAttackCoolDown > AttackCoolDown - 0.05f) {
                Hit.SetActive(false);
            }

            // Horizontal motion is frozen during the swing, while gravity still acts through the
            // kept y velocity.
            _currentSpeed.x = 0;
            _currentSpeed.y = _rigidbody.velocity.y;
            _rigidbody.velocity = _currentSpeed;
        }

        public void TakeDamage(int damage, Vector3 position) {

            //direção que o player tomou dano
            int direction = position.x > transform.position.x ? -1 : 1;
            // Velocity is cleared first so the knockback impulse is the same whatever the player
            // was doing; a source to the right gives direction -1, pushing left.
            _rigidbody.velocity = Vector3.zero;
            _rigidbody.AddForce(new Vector3(direction * 5000, 1000, 0));
            _currentSlowEffect = -SlowEffect;
            _audioSource.PlayOneShot(tomandoDano);
            Game.Instance.TakeDamage(damage);

        }

        void NormalBehaviour() {

            // Canon timeline: the bullet spawns once after 0.6 s (hasShotCanon guards repeats),
            // the sequence ends after 1.2 s, and until then input and horizontal movement are
            // suspended. It only advances while the state is NormalBehaviour.
            if (ShotingCanon) {
                _reloadingCanonTime += Time.deltaTime;
                if (_reloadingCanonTime > 0.6f && hasShotCanon == false) {
                    GameObject canonShoot = (GameObject)(Instantiate(CanonBullet, transform.position + new Vector3(1, 2, 0), Quaternion.identity));
                    canonShoot.GetComponent<Rigidbody>().velocity = new Vector3(transform.localScale.x * canonShoot.GetComponent<Bullet>().SpeedX, 0, 0);

                    hasShotCanon = true;
                    _audioSource.PlayOneShot(shoot);
                }

                if (_reloadingCanonTime > 1.2f) {
                    hasShotCanon = false;
                    ShotingCanon = false;
                    _reloadingCanonTime = 0;
                }
                _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
                return;
            }

            // JumpControl runs before GroundCheck, so jumping uses the ground result from the
            // previous physics step.
            JumpControl();
            Movement();
            GroundCheck();
            AttackCheck();
            AttackRangeBehaviour();

        }
        /// <summary>
        /// Counts melee swings; AttackMelee plays the scream on every sixth.
        /// </summary>
        int atqMeleeCount;

        /// <summary>
        /// Attacks are edge-triggered: a key fires only after it has been seen released, and both
        /// release flags start false, so a key held from the start must be let go first.
        /// </summary>
        void AttackCheck() {
            if (Input.GetKey(KeyCode.D) && releaseMeleeHitKey) {
                AttackMelee();
                releaseMeleeHitKey = false;
            }
            // The press is consumed even when canShoot is false, so the player must release and
            // press S again after the cooldown.
            if (Input.GetKey(KeyCode.S) && releaseRangeHitKey) {
                AttackRange();
                releaseRangeHitKey = false;
            }
            if (!Input.GetKey(KeyCode.D)) {
                releaseMeleeHitKey = true;
            }
            if (!Input.GetKey(KeyCode.S)) {
                releaseRangeHitKey = true;
            }

        }

        private void AttackRange() {

            if (canShoot) {
                _audioSource.PlayOneShot(shoot);
                Shoot();
            }

        }

        private void AttackMelee() {

            Hit.SetActive(true);
            _animator.PlayInFixedTime("SwordAttack");
            _audioSource.PlayOneShot(bladeAttack);
            _state = States.AttackingMelee;

            atqMeleeCount++;
            // Counts 1 to 5 play nothing; the sixth reaches 6, plays the scream and resets to 0.
            if (atqMeleeCount > 5) {
                atqMeleeCount = 0;
                _audioSource.PlayOneShot(bladeAttackScream);
            }

        }

        /// <summary>
        /// Variable-height jump: one push on takeoff, then the same force every held step for up to
        /// MaxJumpTime. Up must be released before another jump, and _startedJump clears only on a
        /// release while grounded.
        /// </summary>
        void JumpControl() {
            _animator.SetBool("Jumping", false);
            if (Input.GetKey(KeyCode.UpArrow) && _onGround && _canJump && !_startedJump) {
                _audioSource.PlayOneShot(jump);
                _animator.SetBool("Jumping", true);
                _rigidbody.AddForce(new Vector3(0, JumpStrength, 0));
                _startedJump = true;
                _canJump = false;
                _jumpTimer = 0;
            }
            if (_jumpTimer < MaxJumpTime && Input.GetKey(KeyCode.UpArrow) && !_canJump && _startedJump) {
                _jumpTimer += Time.deltaTime;
                _rigidbody.AddForce(new Vector3(0, JumpStrength, 0));
            }

            if (!Input.GetKey(KeyCode.UpArrow)) {
                _animator.SetBool("Jumping", false);
                _canJump = true;
                if (_onGround) {
                    _startedJump = false;
                    _jumpTimer = 0;
                }
            }
        }

        void Movement() {
            _animator.SetBool("Running", false);
            _currentSpeed.x = 0;
            if (Input.GetKey(KeyCode.RightArrow)) {
                _animator.SetBool("Running", true);
                _currentSpeed.x = VerticalSpeed + _currentSlowEffect;

                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            }
            // Checked after RightArrow, so holding both keys moves left.
            if (Input.GetKey(KeyCode.LeftArrow)) {
                _animator.SetBool("Running", true);
                _currentSpeed.x = -VerticalSpeed - _currentSlowEffect;
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            }

            // The slow timer runs only here, so it pauses during melee, dashing and canon shots.
            if (Mathf.Abs(_currentSlowEffect) > 0) {
                _currentSlowTime += Time.deltaTime;
                if (_currentSlowTime > SlowTime) {
                    _currentSlowEffect = 0;
                    _currentSlowTime = 0;
                }

            }
            _currentSpeed.y = _rigidbody.velocity.y;
            // Converting the Vector2 to a Vector3 sets z velocity to 0 every step.
            _rigidbody.velocity = _currentSpeed;
        }

        public void HitEnemy(GameObject enemy) {
            // Deals _currentDamage, which Start sets to WeakDamage, and passes this position for
            // the enemy's knockback direction.
            enemy.GetComponent<Enemy>().TakeDamage(_currentDamage, transform.position);
        }

        private void GroundCheck() {
            Ray ray = new Ray(transform.position, Vector3.down);
            // Grounded when the downward ray from the pivot hits within _halfColliderHeight - 1.5
            // units on the given layer mask.
            _onGround = Physics.Raycast(ray, _halfColliderHeight - 1.5f, 1111111);
        }
    }


}
