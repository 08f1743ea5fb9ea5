/*
 * Prints a console message when OnDespawned is called; nothing more.
 */
using UnityEngine;

public class StoredPoolObject : MonoBehaviour {

    public void OnDespawned()
    {
        print("asked to be despawned");
    }
}
