/*
 * A sword hitbox that damages the player through its parent MeleeEnemy on the first touch, then
 * ignores further touches until it is deactivated.
 */
using UnityEngine;

public class MeleeEnemyHit : MonoBehaviour
{
    public bool HasHited;
    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player" && !HasHited)
        {
            GetComponentInParent<MeleeEnemy>().AttackVam();
            HasHited = true;
        }
    }

    /// <summary>
    /// MeleeEnemy deactivates this object after each swing, which allows one hit per swing.
    /// </summary>
    void OnDisable()
    {
        HasHited = false;
    }
}
