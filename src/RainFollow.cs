/*
 * Keeps a rain object near the player along x by jumping it 15.73 units whenever the player gets
 * 10 or more units ahead or behind it.
 */
using UnityEngine;

public class RainFollow : MonoBehaviour
{
    private Transform player;
    private float playerPos;
    private void Start()
    {
        //find player 
        player = FindObjectOfType<Player>().transform;
    }

    private void Update()
    {
        //store player position
        playerPos = player.position.x;

        //check if player is far enough to teleport
        if (playerPos - transform.position.x >= 10f)
        {
            // Example: with the rain at x 0 and the player at 10, the rain moves to 15.73, now
            // 5.73 ahead.
            transform.position = new Vector3(transform.position.x + 15.73f, transform.position.y, 0f);
        }
        else if (playerPos - transform.position.x <= -10f)
        {
            transform.position = new Vector3(transform.position.x - 15.73f, transform.position.y, 0f);
        }
    }
}
