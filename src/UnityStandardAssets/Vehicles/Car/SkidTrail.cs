using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        protected readonly float m_PersistTime;

        /// <summary>
        /// Checks once each frame; once the trail is no longer parented two levels up, it is
        /// scheduled for destruction after m_PersistTime.
        /// </summary>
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
