/*
 * Destroys the cloud once no camera renders it any longer.
 */
using UnityEngine;

public class CloudDestroy : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
