/*
 * Streams road segments ahead of the player. Each physics step checks whether the player is within
 * range of the next spawn point and, if so, instantiates a random prefab there and advances the
 * spawn point by one road length. Instance finds the scene's PathManager on first use and caches
 * it.
 */
using UnityEngine;

public class PathManager : MonoBehaviour
{
    private static PathManager instance;
    public GameObject[] prefab;
    public Transform playerTransform;
    private float spawnz = -6.0f;
    private float RoadLenght=57.661f;
    public int amountOfRoads = 6;
    private bool isSpawn = true;

    public static PathManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<PathManager>();
            }

            return instance;
        }
    }

    private void FixedUpdate()
    {
        if (isSpawn)
        {
            // With the player at z=0, spawnz starts at -6 and grows by 57.661 per segment against
            // a reach of 6 × 57.661 = 345.966. Segments spawn one per physics step until spawnz
            // passes 345.966, which takes seven spawns.
            if (playerTransform.position.z > (spawnz - amountOfRoads * RoadLenght))
            {
                // SpawnRoad sets this flag back to true before returning, so at most one segment
                // spawns per physics step.
                isSpawn = false;
                SpawnRoad(Random.Range(0, prefab.Length));
            }
        }
    }
    
    private void SpawnRoad(int prefabIndex)
    {
        GameObject go = Instantiate(prefab[prefabIndex]);
        go.transform.SetParent(transform);
        go.transform.position = Vector3.forward * spawnz;
        spawnz += RoadLenght;
        // Each segment sits at x=0 and a fixed height of 7.35, at the z that spawnz held before it
        // advanced.
        go.transform.position = new Vector3(go.transform.position.x, 7.35f, go.transform.position.z);
        isSpawn = true;
    }
}
