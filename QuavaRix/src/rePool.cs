/*
 * When BlockLength is left at 0, Start sets it to the negative collider z size divided by 1.5; a
 * size of 30 gives -20.
 */
using UnityEngine;

public class rePool : MonoBehaviour {
    public BlocksSpawner spawnmanager;
    public float BlockLength =0;
    public string SceneryName;
    public GameObject SceneryGO;

	void Start () {
        if (BlockLength == 0)
        {
            BlockLength = -transform.collider.bounds.size.z/1.5f;
        }
    }
    void OnSpawned()
    {


    }
}
