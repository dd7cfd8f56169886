using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyThis : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Wait(2f));
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Removes this object two seconds after it starts, used for short-lived effects.
    /// </summary>
    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy (gameObject);
    }

}
