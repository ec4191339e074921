using Assets.Script;
using System;
using UnityEngine;

namespace Assets.Script
{
    public class Layer : MonoBehaviour
    {
        public ScenarioType Type;
        public GameObject Vamkirate;
        protected bool _hasWarnedGame;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
