/*
 * Plays the assigned music while a Player-tagged collider stays inside the trigger and stops it
 * when the player leaves.
 */
using UnityEngine;

public class MusicControl : MonoBehaviour
{
    public AudioSource music;

    private void OnTriggerStay(Collider other)
    {
        //if the player enters this trigger play the given music
        if (other.gameObject.tag == "Player" && !music.isPlaying) music.Play();
    }

    private void OnTriggerExit(Collider other)
    {
        //if the player leaves this trigger stop the music
        if (other.gameObject.tag == "Player") music.Stop();
    }
}
