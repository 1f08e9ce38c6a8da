/*
 * Spawns drifting clouds forever. Every spawnDelay seconds, a coroutine instantiates a cloud
 * prefab as a child at x -11 and pushes it right with a single force of speed. Consecutive clouds
 * never reuse the same prefab or the same vertical band, because RandomObject and NextSpawn
 * exclude the previous pick. lastObj and yRandomizer carry that pick from one loop pass to the
 * next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudMovement : MonoBehaviour
{
    public GameObject[] clouds;
    public float spawnDelay = 6f;
    public float ySpawnMax = 4f;
    public float ySpawnMin = -4f;
    public float speed = 25f;
    private float ySpawn;
    private int lastObj;
    private int yRandomizer = 1;

    private void Start()
    {
        StartCoroutine("Spawner");
    }

    private IEnumerator Spawner() 
    {
        // The first cloud appears at once, before any wait, using prefab 0 and height 0 since
        // those fields still hold their defaults.
        var firstObj = Instantiate(clouds[lastObj], new Vector2(-11f, ySpawn), Quaternion.identity, this.transform);
        firstObj.GetComponent<Rigidbody2D>().AddForce(new Vector2(speed, 0f));

        while (true)
        {
            yield return new WaitForSeconds(spawnDelay);

            lastObj = RandomObject(lastObj);

            // There are three height bands; with the defaults -4 and 4, band 1 spans 2 to 4, band
            // 2 spans -1 to 1 and band 3 spans -4 to -2.
            switch(yRandomizer)
            {
                case 1:
                    ySpawn = Random.Range(ySpawnMin / -2f, ySpawnMax);
                    yRandomizer = NextSpawn(1);
                    break;

                case 2:
                    ySpawn = Random.Range(ySpawnMin / 4, ySpawnMax / 4);
                    yRandomizer = NextSpawn(2);
                    break;

                case 3:
                    ySpawn = Random.Range(ySpawnMin, ySpawnMax / -2f);
                    yRandomizer = NextSpawn(3);
                    break;
            }

            var newObj = Instantiate(clouds[lastObj], new Vector2(-11f, ySpawn), Quaternion.identity, this.transform);
            newObj.GetComponent<Rigidbody2D>().AddForce(new Vector2(speed, 0f));
        }
    }

    /// <summary>
    /// Returns one of the two band numbers other than preVal, so 2 gives 1 or 3.
    /// </summary>
    int NextSpawn(int preVal)
    {
        List<int> spawns = new List<int>() { 1, 2, 3 };
        for (int i = 0; i < spawns.Count; i++)
        {
            if (spawns[i] == preVal)
            {
                spawns.RemoveAt(i);
            }
        }
        //another method after research
        return spawns[Random.Range(0, spawns.Count)];
    }

    int RandomObject(int lastObj)
    {
        //fetch random number and then run a while to ensure the the cloud prefabs do not repeat on next spawn based on condition
        int objOrder = Random.Range(0, clouds.Length);
        while (objOrder == lastObj)
        {
            objOrder = Random.Range(0, clouds.Length);
        }
        return objOrder;
    }
}
