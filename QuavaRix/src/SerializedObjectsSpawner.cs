/*
 * Rebuilds a saved layout of pooled objects under a set of parent transforms. The layout is a JSON
 * list of entries, each holding a pool item name, a parent index, a local position and a Y
 * rotation, and it is decoded from a text asset the first time it is needed. On spawn, a coroutine
 * takes each item from PoolManager, places it and records it, so Despawn can return the whole
 * layout to the pool in one call.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;
using Prime31;
using QuavaRix;
[ExecuteInEditMode]
public class SerializedObjectsSpawner : MonoBehaviour
{
    public Transform[] Parents;
    public string filename = string.Empty;
    public bool checkForSerializedObjects;
    public int SerializedObjectsCount;
    private StoredPoolObject[] poolObjects;
    public bool saveObjects = false;
    public TextAsset LevelDetails = null;
    private List<GameObject> DespawnItems = new List<GameObject>();
    public bool HasRotatingObjects = false;


    /// <summary>
    /// One saved entry: parent indexes Parents and name is the key passed to PoolManager.Spawn.
    /// </summary>
    public class poolObjectData
    {
        public int parent;
        public float x;
        public float y;
        public float z;
        public float roty;//only one rotation axis used
        public string name;
        public poolObjectData()
        {
        }
        public poolObjectData(int parent, string name, Vector3 position,float roty)
        {
            this.parent = parent; 
            this.x = position.x;
            this.y = position.y;
            this.z = position.z;
            this.roty = roty;
            this.name = name;
        }
    }
    /// <summary>
    /// Writes objectsData, which in this class only Deserialize assigns, into
    /// Assets/Resources/blocksData, the same folder Deserialize loads from.
    /// </summary>
    public bool SerializeObjects()
    {

        string serialized = Json.encode(objectsData);
        
      return(PersistenceManager.saveText(serialized,"Assets/Resources/blocksData/"+filename, false, false, true));
        
    }
    List<poolObjectData> objectsData = new List<poolObjectData>();
    void OnSpawned()
    {
        if (objectsData.Count == 0)
        {
            Deserialize();
        }
        StartCoroutine(fetchPool());
    }
    IEnumerator fetchPool()
    {
        int count = 0;
        for (int i = 0; i < objectsData.Count; i++)
        {
            poolObjectData objectData = objectsData[i];
            // Each entry waits at least one frame and 0.01 s, so 100 entries are spread over at
            // least 100 frames.
            yield return new WaitForSeconds(0.01f);
            GameObject newPool = PoolManager.Spawn(objectData.name);

            if (newPool == null)
            {
                Debug.LogWarning(objectData.name + " is a flawed pool element");
                // break drops every remaining entry; items already placed stay tracked for
                // Despawn.
                break;
            }
            Vector3 temprot;
            // objectData.parent must be a valid index into Parents.
            newPool.transform.parent = Parents[objectData.parent];
            newPool.transform.localPosition = new Vector3(objectData.x, objectData.y, objectData.z);
            newPool.transform.localScale = Vector3.one;
            // Starting from the current angles means only Y comes from the data, while X and Z
            // keep the pooled object's own values.
            temprot = newPool.transform.localEulerAngles;
            temprot.y = objectData.roty;
            if (HasRotatingObjects)//Apply the stored rotation if objects are rotated
            {
                newPool.transform.localEulerAngles = temprot;
            }
            
            // The list grows across spawns until Despawn clears it.
            DespawnItems.Add(newPool);
            count++;
        }
    }
    void Start()
    {
        // ExecuteInEditMode makes Start run in the editor too, so this check limits loading to
        // play mode.
        if (Application.isPlaying)
        {
            if (objectsData.Count == 0)
            {
                Deserialize();
            }
        }
    }

    public void Despawn()
    {
        foreach (GameObject item in DespawnItems)
        {
            PoolManager.Despawn(item);
        }
        DespawnItems.Clear();
    }

    void Deserialize()
    {
        if (LevelDetails == null)//Sometimes objects in the game dont have the level details attached, so this fixes that
        {
            LevelDetails = Resources.Load("blocksData/" + filename, typeof(TextAsset)) as TextAsset;
        }
        // If neither the field nor the Resources lookup gives an asset, LevelDetails is null and
        // this line throws.
        objectsData = Json.decode<List<poolObjectData>>(LevelDetails.ToString());
    }

    


}
