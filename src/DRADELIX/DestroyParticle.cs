/*
 * Destroys the object once its ParticleSystem stops playing, or when its renderer is no longer
 * seen by any camera.
 */
using UnityEngine;
namespace DRADELIX
{
    public class DestroyParticle : MonoBehaviour
    {

        private ParticleSystem thisParticleSystem;
        // Use this for initialization
        void Start()
        {
            thisParticleSystem = GetComponent<ParticleSystem>();
        }

        // Update is called once per frame
        void Update()
        {
            // If the system is not already playing at the first Update, the object is destroyed at
            // once.
            if (thisParticleSystem.isPlaying)
            {
                return;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        void OnBecameInvisible()
        {
            Destroy(this.gameObject);
        }

    }
}
