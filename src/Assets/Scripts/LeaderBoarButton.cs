/*
 * Clicking this object's collider opens the leaderboard through Game.Instance.
 */
using Assets.Script;
using UnityEngine;

public class LeaderBoarButton : MonoBehaviour
{
    void OnMouseDown()
    {
        Game.Instance.ShowLeaderBoard();
    }
}
