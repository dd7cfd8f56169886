/*
 * Moves the player upward at a constant speed every physics step. After the game starts, each
 * left-click turns the player a third of a circle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMotor : MonoBehaviour
{
    public float speed = 5f;
    protected bool allowInput = true;
    private Vector3 to;
    private Vector3 temp;
    private float z;

    public bool started;

    public AudioSource turn;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(started)
        {
            if (Input.GetMouseButtonDown(0))
            {
                turn.Play();
                // temp.x records the target angle and cycles from 0 to -120 to -240 and back to 0;
                // z holds the same angle for the rotation below.
                if (temp.x == 0f)
                {
                    z = -120;
                    temp.x = -120f;
                }
                else if (temp.x == -120f)
                {
                    z = -240;
                    temp.x = -240f;
                }
                else if (temp.x == -240f)
                {
                    z = 0;
                    temp.x = 0f;
                }
            }
        }
        
        // This runs even before the game starts, so the player keeps easing toward the last chosen
        // angle; 20 times deltaTime sets how much of the remaining turn is covered each frame.
        transform.rotation=Quaternion.Slerp(transform.rotation,Quaternion.Euler(0,0,z),20f*Time.deltaTime);

    }

   
    IEnumerator WaitForInput(float time)
    {
        yield return new WaitForSeconds(time);
        allowInput = true;
    }

    private void FixedUpdate()
    {
        transform.position += Vector3.up * speed * Time.deltaTime;
    }

    public void GameStarted()
    {
        started = true;   
    }
}
