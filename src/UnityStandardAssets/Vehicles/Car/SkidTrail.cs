/*
 * Checks once per frame whether the skid trail has lost its grandparent in the hierarchy and, once
 * it has, destroys the trail m_PersistTime seconds later.
 */
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        public float m_PersistTime = 10f;

        private IEnumerator Start()
        {
            while (true)
            {
                yield return null;
                if (transform.parent.parent == null)
                {
                    Destroy(gameObject, m_PersistTime);
                }
            }
        }
    }
}
