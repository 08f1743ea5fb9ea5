using UnityEngine;

public class startRepool : MonoBehaviour {
    public BlocksSpawner spawnmanager;
    public int startSetLength;
	

	
	// Update is called once per frame
	void Update () {
        // Once the object passes world z -startSetLength, it detaches, asks for a new block and
        // deactivates itself, which stops Update, so this runs once per activation.
        if(transform.position.z < -startSetLength)
        {
            transform.parent = null;
            spawnmanager.spawnNewBlock();
            this.gameObject.SetActive(false);
        
        }
	}
}
