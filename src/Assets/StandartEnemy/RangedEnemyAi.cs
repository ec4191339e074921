/*
 * Drives a ranged enemy as a per-frame state machine. Update, skipped while the game is paused,
 * dispatches on _currentState to one behaviour method; each behaviour turns the enemy to face
 * Vamkirate and may switch state. NormalBehaviour starts attacking when the player is near,
 * AttackingBehaviour plays the rifle animation and fires on a reload timer, ChasingBehaviour runs
 * after a player who moved ahead, and TakeDamage forces a knockback pause that returns to
 * attacking. The death overrides release the canon or dash bonus the enemy held through Game.
 */
using UnityEngine;

namespace Assets{
	public class RangedEnemyAi : Enemy {

		
		public GameObject Bullet;
		public float MovingSpeed;
		public bool HasCanonBuff;
		public int Damage = 1;
		public float ReloadingTime = 1f;
		private bool hasDashBonus = false;
		private float _currentReloadTime;
		
		enum States {
			NormalBehaviour,
			TakingDamage,
			Dying,
			Attacking,
			Chasing
		};
		
		private States _currentState;
		
		public float KnockBackTime;
		private float _currentKnockTime;
		
		private Animator _animator;
		
		private bool shoot = false;
		
		void Start () {
			_animator = GetComponentInChildren<Animator>();
			_currentState = States.NormalBehaviour;
			_currentReloadTime = ReloadingTime;
			_currentLife = InitialLife;
			rigid = GetComponent<Rigidbody>();

			// Random.Range(0,10) returns 0 to 9, so values 6 to 9 give a dash bonus four times in
			// ten, and only to enemies without the canon buff.
			if(!HasCanonBuff){
				var randomizator = Random.Range(0,10);
				if(randomizator > 5){
					hasDashBonus = true;
				}
			}
		}
		// Update is called once per frame

		void Update () {
			
			if(!Assets.Script.Game.Instance.paused){
				// Counts two seconds after death with horizontal velocity held at zero, then
				// destroys the object.
				if(onAfterDeath){
					rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);
					_afterDeathTime += Time.deltaTime;
					if(_afterDeathTime > 2){
						Destroy(this.gameObject);
					}
				}
				if(!Dead){
					// Dying has no handler and falls to the default case.
					switch (_currentState) {
					case States.NormalBehaviour:
						NormalBehaviour ();
						break;
					case States.Attacking:
						AttackingBehaviour ();
						break;
					case States.Chasing:
						ChasingBehaviour ();
						break;
					case States.TakingDamage:
						TakingDamageBehaviour ();
						break;
					default:
						break;
					}
				}

			}
			
		}
		
		private void TakingDamageBehaviour(){
			
			// A localScale.x of 1 or -1 mirrors the sprite toward the player.
			int lookingTo = Vamkirate.transform.position.x > transform.position.x ? 1 : -1;
			transform.localScale = new Vector3(lookingTo, transform.localScale.y, transform.localScale.z);
			
			_currentKnockTime += Time.deltaTime;
			
			// Knockback ends in Attacking, not NormalBehaviour.
			if(_currentKnockTime > KnockBackTime){
				_currentKnockTime = 0;
				_currentState = States.Attacking;
			}
		}
		
		public override void TakeDamage (int damage, Vector3 position)
		{
			base.TakeDamage (damage, position);
			_currentState = States.TakingDamage;
		}
		//Usado no caso do tiro
		public override void DieBullet(){
			base.DieBullet();
			_animator.Play("Die");
			_animator.SetBool("Die", true);
			
			if(hasDashBonus){
				Assets.Script.Game.Instance.UnuseDash();
			}
			
		}
		
		//Usado no caso do ataque
		public override void Die(){
			base.Die();
			_animator.SetBool("Die", true);
			if(HasCanonBuff){
				Assets.Script.Game.Instance.UnuseCanon();
			}
			
			if(hasDashBonus){
				Assets.Script.Game.Instance.UnuseDash();
			}
			
		}
		
		private void ChasingBehaviour(){
			_animator.SetBool("Running", true);
			
			int lookingTo = Vamkirate.transform.position.x > transform.position.x ? 1 : -1;
			transform.localScale = new Vector3(lookingTo, transform.localScale.y, transform.localScale.z);
			
			rigid.velocity = new Vector3(MovingSpeed, 0,0);
			// Attacking starts below 10 units of x gap and chasing resumes above 15, so a gap
			// between 10 and 15 keeps the current state.
			if (Vamkirate.transform.position.x - transform.position.x < 10) {
				_currentState = States.Attacking;
			}
			
			if (Vamkirate.transform.position.x - transform.position.x > 100) {
				Destroy(this.gameObject);
			}
		}
		
		private void AttackingBehaviour(){
			_animator.SetBool("Running", false);
			rigid.velocity = new Vector3(0,rigid.velocity.y,0);
			

			_currentReloadTime += Time.deltaTime;
			
			int lookingTo = Vamkirate.transform.position.x > transform.position.x ? 1 : -1;
			transform.localScale = new Vector3 (lookingTo, transform.localScale.y, transform.localScale.z);
			
			// The animation starts once per reload cycle; the shoot flag blocks replays. Because
			// Start sets the timer to ReloadingTime, the first Attacking frame both plays the
			// animation and fires.
			if (_currentReloadTime > 0.07 && shoot == false) {
				shoot = true;
				_animator.Play("CarabinaAtak");
			}
			
			if (_currentReloadTime > ReloadingTime) {
				Shoot ();
				_currentReloadTime = 0;

				shoot = false;
			}


			if (Vamkirate.transform.position.x - transform.position.x > 15) {
				_currentState = States.Chasing;
			}
		}
		
		private void Shoot(){
			// The bullet spawns 2 units above and 1 unit back on z, and receives the target and
			// damage.
			GameObject bullet = (GameObject)(Instantiate (Bullet,transform.position + new Vector3(0, 2, -1), Quaternion.identity));
			bullet.GetComponent<EnemyBulletController> ().Vamkirate = this.Vamkirate;
			bullet.GetComponent<EnemyBulletController> ().Damage = this.Damage;
		}
		
		private void NormalBehaviour(){
			
			int lookingTo = Vamkirate.transform.position.x > transform.position.x ? 1 : -1;
			transform.localScale = new Vector3(lookingTo, transform.localScale.y, transform.localScale.z);
			
			// Unlike the x-gap checks elsewhere, this uses full 3D distance.
			if(Vector3.Distance(Vamkirate.transform.position, transform.position) < 10){
				_currentState = States.Attacking;
			}
		}
	}
	
}
