/*
 * A player projectile that damages each trigger it enters as an Enemy. It is destroyed after
 * TotalHits hits or 5 seconds, and if it is a cannon shot it reports the loss to Game.Instance.
 */
using Assets.Script;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public int Damage;
    public float SpeedX;
    public int TotalHits;
    public bool IsCannon;
    private float _lifeTime;
    private int _currentHits;

    // Use this for initialization
    void Start()
    {
        // Example: with TotalHits 3 the third hit destroys the bullet. With TotalHits 0 the first
        // hit does.
        _currentHits = TotalHits;

    }

    // Update is called once per frame
    void Update()
    {
        _lifeTime += Time.deltaTime;
        if (_lifeTime > 5)
        {
            Die();
        }
    }

    public virtual void Die()
    {
        if (IsCannon)
        {
            Game.Instance.LoseCanon();
        }
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        // Every collider this trigger touches is treated as an Enemy.
        col.gameObject.GetComponent<Enemy>().TakeBulletDamage(Damage, transform.position);
        _currentHits--;
        if (_currentHits <= 0)
        {
            Die();
        }
    }
}
