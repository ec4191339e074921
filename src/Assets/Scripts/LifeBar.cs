/*
 * Shows remaining life by scaling the bar on x only: 1 is full and 0.5 is half.
 */
using UnityEngine;

namespace Assets
{
    public class LifeBar : MonoBehaviour
    {

        public void SetPercentageWidth(float porcentage)
        {
            transform.localScale = new Vector3(porcentage, transform.localScale.y, transform.localScale.z);
        }
    }
}
