/*
 * Subclass of Bullet that adds no members and inherits everything from it.
 */
using UnityEngine;

public class VamkirateBullet : Bullet {

}
