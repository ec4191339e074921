/*
 * Runs one play session. On Awake, Init links the player, the life bar and the layer controller.
 * Each frame, Update turns W and E presses into dash and cannon use when the matching HUD icon
 * shows its ready sprite. FixedUpdate tracks the farthest distance reached. The HUD score is that
 * distance plus kill points. Damage and healing go through TakeDamage and RecoverDamage into the
 * life bar. When life reaches zero, a one-second dying timer starts and ends in FinishPlay, which
 * shows the end screen and submits the score to Game Jolt. Other scripts reach this object through
 * the static Instance.
 */
using GameJolt.API.Core;
using GameJolt.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Script
{
    public class Game : MonoBehaviour
    {
        /// <summary>
        /// This is static, so it survives the scene reload done from the end screen. Once a game
        /// has started, Init skips the start screen by calling StartGame.
        /// </summary>
        public static bool FirstTime = true;

        public GameObject StartScreen;
        public GameObject EndGameScreen;
        public GameObject Vamkirate;
        public GameObject LifeBar;

        public float Gravity;
        public bool paused;
        public int CurrentScenario;

        public Text text;
        public Text textFinal;
        private int InitialLife;
        private int VamLife;
        private LifeBar _lifeBar;
        private Vamkirate _vamController;
        private LayersController _layerController;
        private static Game _instance;

        private float _initialX;
        private float _maxX;
        private float _newLayerCount;
        private float _oldLayerCount;
        
        private int _dashState;
        private int _axeState;
        private int _canonState;
        public GameObject DashIcon;
        public GameObject CanonIcon;
        public GameObject AxeIcon;

        public Sprite DashOff;
        public Sprite CanonOff;
        public Sprite DashAble;
        public Sprite CanonAble;
        public Sprite DashActive;
        public Sprite CanonActive;

        public RepeaterLayer Mid;
        public RepeaterLayer Back1;
        public RepeaterLayer Back2;
        public RepeaterLayer Back3;

        private bool dying;
        private float _timeDead;
        private bool gotItem;
        private float timeCounter;
        
        private int score;

        int[] layersDistance;
        private int _currentLayer;

        /// <summary>
        /// Copies the player's initial life into both the current and maximum life. It sets global
        /// physics gravity straight down by Gravity, so a Gravity of 9.81 gives (0, -9.81, 0). The
        /// LayersController must sit on this object's first child.
        /// </summary>
        private void Init()
        {
            _lifeBar = LifeBar.GetComponent<LifeBar>();
            _vamController = Vamkirate.GetComponent<Vamkirate>();
            _initialX = _vamController.transform.position.x;
            VamLife = _vamController.InitialLife;
            InitialLife = _vamController.InitialLife;
            layersDistance = new int[] { 100, 1, 100, 1, 100, 1 };
            _layerController = transform.GetChild(0).GetComponent<LayersController>();
            Physics.gravity = new Vector3(0, -Gravity, 0);

            if (!FirstTime)
            {
                StartGame();
            }
        }

        public void GainScore()
        {
            score += 50;
            // The shown score is distance plus kill points, truncated to an int. With _maxX at
            // 123.7 and score at 100, the label reads 223.
            text.text = string.Empty + (int)(_maxX + score);
            // Every kill also heals the player by a few points.
            RecoverDamage();
        }

        public void LoseDash()
        {
            DashIcon.GetComponent<SpriteRenderer>().sprite = DashOff;
        }

        public void LoseCanon()
        {
            CanonIcon.GetComponent<SpriteRenderer>().sprite = CanonOff;
        }

        public void UseDash()
        {
            DashIcon.GetComponent<SpriteRenderer>().sprite = DashActive;
        }

        /// <summary>
        /// Marks dash as ready again. The item sound plays at most once until Update clears gotItem
        /// after more than three seconds.
        /// </summary>
        public void UnuseDash()
        {
            if (!gotItem)
            {
                gotItem = true;
                Vamkirate.GetComponent<Vamkirate>().PlayItemSound();
            }
            DashIcon.GetComponent<SpriteRenderer>().sprite = DashAble;
        }

        public void UseCanon()
        {
            CanonIcon.GetComponent<SpriteRenderer>().sprite = CanonActive;
        }

        public void UnuseCanon()
        {
            Vamkirate.GetComponent<Vamkirate>().PlayItemSound();
            CanonIcon.GetComponent<SpriteRenderer>().sprite = CanonAble;
        }

        private void Update()
        {
            // The icon's sprite doubles as the ability state, so the key only works while the icon
            // shows DashAble. Swapping it to DashActive stops the held key from firing again on
            // later frames.
            if (Input.GetKey(KeyCode.W)) if (DashIcon.GetComponent<SpriteRenderer>().sprite == DashAble)
                {
                    Vamkirate.GetComponent<Vamkirate>().UseDash();
                    UseDash();
                }

            if (Input.GetKey(KeyCode.E)) if (CanonIcon.GetComponent<SpriteRenderer>().sprite == CanonAble)
                {
                    Vamkirate.GetComponent<Vamkirate>().ShootCanon();
                    UseCanon();
                }



            if (StartScreen.activeSelf) if (Input.GetKeyDown(KeyCode.Space))
                {
                    StartGame();
                }

            if (EndGameScreen.activeSelf) if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Restarting reloads the scene. Because FirstTime is static and already false,
                    // the new Game starts play at once.
                    Application.LoadLevel("mainGame");
                }
            // The gotItem window lasts just over three seconds of frame time, then resets so
            // UnuseDash can play its sound again.
            if (gotItem)
            {
                timeCounter += Time.deltaTime;
                if (timeCounter > 3)
                {
                    timeCounter = 0;
                    gotItem = false;
                }
            }

        }

        public void StartGame()
        {
            StartScreen.SetActive(false);
            paused = false;
            text.enabled = true;
            FirstTime = false;
            textFinal.enabled = false;
        }

        public void VamDead()
        {
            SaveScore();
        }

        public void Login()
        {
            MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn();
        }

        public void ShowLeaderBoard()
        {
            MonoSingleton<GameJolt.UI.Manager>.Instance.ShowLeaderboards();
        }

        public void SaveScore()
        {
            // Signed-in users post the score under their account. Otherwise it goes to table 0
            // under the guest name passed in the call. Both paths only log whether the add
            // succeeded.
            bool isSignedIn = GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null;

            // This local shadows the kill-point field and holds the same total the HUD shows.
            int score = (int)(this.score + _maxX);
            string scoreString = score + " Points";
            int tableId = 0;
            string extraData = String.Empty;

            if (isSignedIn)
            {
                GameJolt.API.Scores.Add(score, scoreString, tableId, extraData, 
                    (bool success) => 
			        {
			    	    Debug.Log(string.Format("Score Add {0}.", success ? "Successful" : "Failed"));
			        });
            }
            else
            {
                GameJolt.API.Scores.Add(score, scoreString, "Anom", tableId, extraData, 
                    (bool success) =>
                    {
                        Debug.Log(string.Format("Score Add {0}.", success ? "Successful" : "Failed"));
                    });
            }
        }

        void FixedUpdate()
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. FinishPlay runs once more than
            // one second has passed since GameOver, and it clears dying so it does not run again.
            if (dying)
            {
                _timeDead += Time.deltaTime;
                if (_timeDead > 1.0f)
                {
                    FinishPlay();
                }
            }
            // Only forward progress counts. Moving backwards never lowers _maxX or the shown
            // score.
            if (_vamController.transform.position.x - _initialX > _maxX)
            {
                _maxX = _vamController.transform.position.x - _initialX;
                text.text = string.Empty + (int)(_maxX + score);
            }


        }

        public void ChangeState()
        {
            Mid.NextStage();
            Back1.NextStage();
            Back2.NextStage();
        }

        public void TakeDamage(int damage)
        {

            // Life drops by the raw damage. For example, 20 life minus 5 damage leaves 15, and the
            // bar is set to 15/20 = 0.75.
            VamLife -= damage;
            if (VamLife <= 0)
            {
                GameOver();
            }
            // The cast to float avoids integer division, which would round every partial life down
            // to 0.
            _lifeBar.SetPercentageWidth((float)VamLife / InitialLife);
        }

        public void RecoverDamage()
        {
            // Heals 3 and caps the result at the maximum, so 19 of 20 becomes 22 and is clamped
            // back to 20.
            VamLife += 3;
            if (VamLife >= InitialLife)
            {
                VamLife = InitialLife;
            }
            _lifeBar.SetPercentageWidth((float)VamLife / InitialLife);
        }

        /// <summary>
        /// Sets dying so FixedUpdate can finish the round after the delay. The end screen does not
        /// appear here.
        /// </summary>
        public void GameOver()
        {
            dying = true;
            Vamkirate.GetComponent<Vamkirate>().Die();
            paused = true;
        }

        public void FinishPlay()
        {
            EndGameScreen.SetActive(true);
            text.enabled = false;
            // Moves the last HUD score into the final-score label before the HUD text is hidden.
            textFinal.text = text.text;
            textFinal.enabled = true;
            dying = false;
            SaveScore();
        }

        /// <summary>
        /// Maps the layer's scenario to the index LayersController expects: Harbor is 0, Village is
        /// 1 and Forest is 2. Any other type loads nothing.
        /// </summary>
        public void LoadNextTile(Vector3 position, GameObject layer, float width, Vector3 oldLayer)
        {
            ScenarioType type = layer.GetComponent<RepeaterLayer>().Type;
            Debug.Log("SPAW TIPO : " + type);
            if (type == ScenarioType.Harbor)
            {
                _layerController.LoadNextTileMid(0, layer, Vamkirate, width, oldLayer);
            }
            if (type == ScenarioType.Village)
            {
                _layerController.LoadNextTileMid(1, layer, Vamkirate, width, oldLayer);
            }
            if (type == ScenarioType.Forest)
            {
                _layerController.LoadNextTileMid(2, layer, Vamkirate, width, oldLayer);
            }
        }

        /// <summary>
        /// Falls back to searching the scene when no Game has registered itself in Awake yet.
        /// </summary>
        public static Game Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<Game>();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The first instance to wake registers itself before running Init.
        /// </summary>
        void Awake()
        {
            //Check if instance already exists
            if (_instance == null)
            {
                //if not, set instance to this
                _instance = this;
                Init();
            }
            else if (this != _instance)
            {
                Init();
            }
        }
    }
}
