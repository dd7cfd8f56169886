/*
 * Keeps the camera drifting upward at a constant speed every physics step and, once started,
 * easing it toward a point above and behind the player. The drift stops when the GameManager
 * reports game over.
 */
using UnityEngine;

public class CameraMotor : MonoBehaviour
{
    public float speed = 5.0f;

    public bool isStarted;

    private Transform playerTransform;
    public Vector3 temp;
    // Start is called before the first frame update
    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

    }

    // Update is called once per frame
    void Update()
    {
        if (FindObjectOfType<GameManager>().gameOver)
        {
            speed = 0;
        }
        if(playerTransform)
        {
            temp = playerTransform.position;
            // The target sits 8 units above the player and 10 units behind it.
            temp.y += 8;
            temp.z -= 10;
        }
        if (isStarted)
        {
            transform.position = Vector3.Lerp(transform.position, temp, 3 * Time.deltaTime);
        }
    }
    private void FixedUpdate()
    {
        transform.position += Vector3.up * speed * Time.deltaTime;
    }

    public void OnPress()
    {
        isStarted = true;
    }
}
