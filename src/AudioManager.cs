using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public bool isSignedIn;
    public bool askedOnce;
    public bool allowChance = true;
    public  bool reloadScore;
    public int tempScore;
    public float tempSpawnLength = 20f;

    private void Awake()
    {
        DontDestroyOnLoad(this);
        // Survives scene reloads so score and spawn spacing carry across restarts; a second copy
        // loaded with the scene destroys itself, keeping one instance.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
