/*
 * A falling weapon that spins on spawn and falls at a fixed speed. It vanishes on touching
 * anything but the Player object; on hitting the player it sets Stage_One's dropped flag, plays
 * the hit sound and nudges itself right.
 */
using UnityEngine;

public class DroppedWeapons : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name != "Player")
        {
            Destroy(gameObject);
        }
        else
        {
            FindObjectOfType<Stage_One>().dropped = true;
            FindObjectOfType<Player>().playerHit.Play();
            GetComponent<Rigidbody>().MovePosition(transform.position + new Vector3(0.25f, 0f, 0f));
        }
    }

    private void Start()
    {
        if (gameObject.name == "Drop_Sword")
        {
            GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, 360));
        }
        else
        {
            GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, 45));
        }
    }

    private void FixedUpdate()
    {
        // Overwriting velocity every physics step keeps the fall constant instead of accelerating.
        GetComponent<Rigidbody>().velocity = Vector3.down * 3.29f;
    }
}
