/*
 * Clicking this object's collider starts login through Game.Instance.
 */
using Assets.Script;
using UnityEngine;

public class LoginButton : MonoBehaviour
{
    void OnMouseDown()
    {
        Game.Instance.Login();
    }
}
