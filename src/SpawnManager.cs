/*
 * Keeps a column of randomly chosen, randomly tilted prefabs stacked above the player. Start fills
 * the column with amtOnScreen pieces. After that, each OnDestroyIt call plays a particle effect,
 * adds one piece at the top and destroys the oldest piece, so the count stays the same.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public GameObject[] spawnPrefabs;
    public GameObject[] destroyParticles;
    private Transform playerTransform;
    private readonly float safeZone;
    private float spawnY = 30f;
    public float spawnLength = 20f;
    public int amtOnScreen = 15;

    List<GameObject> activeTiles;
    // Start is called before the first frame update
    void Start()
    {
        activeTiles = new List<GameObject>();
        playerTransform=GameObject.FindGameObjectWithTag("Player").transform;
        // Stacking starts 30 units above the player's height; for example, a player at y = 5 puts
        // the first piece at y = 35.
        spawnY += playerTransform.position.y;
        for (int i = 0;i< amtOnScreen;i++)
        {
            SpawnPrefab();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void SpawnPrefab()
    {
        GameObject temp = Instantiate(spawnPrefabs[Random.Range(0, spawnPrefabs.Length)]);
        temp.transform.SetParent(transform);
        temp.transform.rotation = Quaternion.Euler(0, 0, Random.Range(-20, 20));
        temp.transform.position = Vector3.up * spawnY;
        // Each new piece goes spawnLength higher, so with a length of 20 the pieces sit at 35, 55,
        // 75 and so on.
        spawnY += spawnLength;

        activeTiles.Add(temp);

    }
    void DeleteSpawn()
    {
        Destroy(activeTiles[0]);
        activeTiles.RemoveAt(0);
    }

    public void OnDestroyIt(int color,Vector3 pos,Quaternion rot)
    {
        // Codes 2 and 3 use particle slots 2 and 1, so the order of the array does not follow the
        // order of the codes.
        if (color ==1)
        {
            GameObject temp = Instantiate(destroyParticles[0]);
            temp.transform.position = pos;
            temp.transform.rotation = rot;
        }
        else if (color == 2)
        {
            GameObject temp = Instantiate(destroyParticles[2]);
            temp.transform.position = pos;
            temp.transform.rotation = rot;
        }
        else if (color == 3)
        {
            GameObject temp = Instantiate(destroyParticles[1]);
            temp.transform.position = pos;
            temp.transform.rotation = rot;
        }
        SpawnPrefab();
        DeleteSpawn();
    }

}
