using UnityEngine;

public class PlayGamesScript : MonoBehaviour
{

    public AudioManager am;
    // Start is called before the first frame update
    void Start()
    {
        am = GameObject.FindGameObjectWithTag("AM").GetComponent<AudioManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Kept across scene loads; extra copies from a reload destroy themselves so a single instance
    /// remains.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
        }
    }

    public void ToActivate()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            am.isSignedIn = success;
        });
        am.askedOnce = true;
    }
}
