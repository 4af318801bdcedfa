using UnityEngine;

[RequireComponent(typeof(Cell))]
public class EnemySpawnPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Does nothing yet.
    /// </summary>
    public void nextWave()
    {
        
    }
}
