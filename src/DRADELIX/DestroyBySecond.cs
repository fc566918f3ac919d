/*
 * Destroys its GameObject time seconds after Start runs, 2 by default.
 */
using UnityEngine;
namespace DRADELIX
{
    public class DestroyBySecond : MonoBehaviour
    {
        public float time = 2;
        // Use this for initialization
        void Start()
        {
            Destroy(this.gameObject, time);
        }
    }
}
