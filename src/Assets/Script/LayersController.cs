/*
 * Streams the scrolling scenery. Each call to LoadNextTileMid creates the next tile prefab one
 * tile width to the right of the previous tile, gives it the player object, and stores the new
 * RepeaterLayer in the matching Game.Instance slot. When a Back3 tile is reached, one loop is
 * counted, the game state advances, and that tile's nextLayer prefab is used instead. Mid tiles
 * also spawn enemies from the array chosen by the scenario index, one enemy per loop completed so
 * far, so each pass brings more enemies.
 */
using System;
using UnityEngine;

namespace Assets.Script
{
    public class LayersController : MonoBehaviour
    {
        /// <summary>
        /// Scenario indices accepted by LoadNextTileMid. Any other value spawns no enemies.
        /// </summary>
        const int Harbor = 0;
        const int Village = 1;
        const int Florest = 2;

        public GameObject[] HarborEnemies;
        public GameObject[] VillageEnemies;
        public GameObject[] FlorestEnemies;

        public GameObject MidLayers;
        public GameObject FrontLayers;

        float _tileWidth;
        float _frontLayerZ;
        /// <summary>
        /// Counts the Back3 tiles loaded so far. It is also the number of enemies each Mid tile
        /// spawns, so no enemies appear before the first Back3 tile.
        /// </summary>
        private int loop;

        // Use this for initialization
        void Start()
        {
            // Tile width is the x size, in world units, of the BoxCollider bounds on the first
            // mid-layer child.
            _tileWidth = MidLayers.transform.GetChild(0).GetComponent<BoxCollider>().bounds.size.x;
            _frontLayerZ = FrontLayers.transform.GetChild(0).position.z;

        }

        public void LoadNextTileMid(int scenario, GameObject newTile, GameObject vamp, float width, Vector3 oldLayerPos)
        {
            // The key is read from the incoming prefab before any swap, and every later branch
            // tests this original key.
            LayersEnum key = newTile.GetComponent<RepeaterLayer>().CurrentLayer;
            if (key == LayersEnum.Back3)
            {
                loop++;
                Debug.Log(newTile);
                Game.Instance.ChangeState();
                // Only the prefab changes. The key still holds Back3, so the swapped-in tile is
                // stored in Game.Instance.Back3 below.
                newTile = newTile.GetComponent<RepeaterLayer>().nextLayer;
                Debug.Log(newTile);
            }

            // The tile is placed one width to the right of the old tile's position, with the same
            // y and z.
            GameObject objectToSpawn = (GameObject)Instantiate(newTile, oldLayerPos + new Vector3(width, 0, 0), Quaternion.identity);
            objectToSpawn.GetComponent<Layer>().Vamkirate = vamp;

            if(key == LayersEnum.Mid)
            {
                Game.Instance.Mid = objectToSpawn.GetComponent<RepeaterLayer>();
            }
            if (key == LayersEnum.Back1)
            {
                Game.Instance.Back1 = objectToSpawn.GetComponent<RepeaterLayer>();
            }
            if (key == LayersEnum.Back2)
            {
                Game.Instance.Back2 = objectToSpawn.GetComponent<RepeaterLayer>();
            }
            if (key == LayersEnum.Back3)
            {
                Game.Instance.Back3 = objectToSpawn.GetComponent<RepeaterLayer>();
            }

            if (key == LayersEnum.Mid)
            {
                if (scenario == Harbor)
                {
                    // Enemies start one width past the prefab's own x and are spaced 2 units
                    // apart. For example, with loop 3, prefab x 0 and width 20, they appear at 20,
                    // 22 and 24.
                    for (int i = 0; i < loop; i++)    
                        SpawnEnemy(HarborEnemies, new Vector3(newTile.transform.position.x + width + i *2, -2.88f, 9.13f), vamp);
                }
                else if (scenario == Village)
                {
                    for (int i = 0; i < loop; i++) 
                        SpawnEnemy(VillageEnemies, new Vector3(newTile.transform.position.x + width + i * 2, -2.88f, 9.13f), vamp);
                }
                else if (scenario == Florest)
                {
                    for (int i = 0; i < loop; i++) 
                        SpawnEnemy(FlorestEnemies, new Vector3(newTile.transform.position.x + width + i * 2, -2.88f, 9.13f), vamp);
                }
            }
        }

        private void SpawnEnemy(GameObject[] enemies, Vector3 pos, GameObject vamp)
        {
            // With an empty array Range(0, 0) gives 0, and the length check below spawns nothing.
            int randomMon = UnityEngine.Random.Range(0, enemies.Length);
            if (enemies.Length > 0)
            {
                GameObject monster = (GameObject)Instantiate(enemies[randomMon], pos, Quaternion.identity);
                monster.GetComponent<Enemy>().Vamkirate = vamp;
            }
        }
    }
}
