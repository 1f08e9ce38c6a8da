/*
 * Pushes lava to the right at moveSpeed once move is set, and kills the player when it touches
 * them.
 */
using UnityEngine;

public class MovingLava : MonoBehaviour
{
    [Header("Settings")]
    public float moveSpeed = 1f;

    [Header("Dynamic")]
    public bool move;

    private Rigidbody rigid;
    private Player player;

    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        player = FindObjectOfType<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!move) return;
        // Velocity is set again every frame, so it stays constant.
        rigid.velocity = Vector3.right * moveSpeed;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player") player.Die();
    }
}
