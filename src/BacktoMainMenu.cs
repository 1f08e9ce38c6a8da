/*
 * Clicking this object's collider loads build-index scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BacktoMainMenu : MonoBehaviour
{
    public void OnMouseDown()
    {
        SceneManager.LoadScene(0);
    }
}
