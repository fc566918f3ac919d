/*
 * At Start, activates cnObject and hides enObject when LocalizationManager reports Chinese, and
 * does the reverse otherwise. The choice is made once, so later language changes are not applied.
 */
using UnityEngine;
namespace DRADELIX
{
    ///多语言开关
    public class LocalizedObject : MonoBehaviour
    {
        public GameObject enObject;
        public GameObject cnObject;
        // Use this for initialization
        void Start()
        {
            if (LocalizationManager.instance.IsChinese())
            {
                cnObject.SetActive(true);
                enObject.SetActive(false);
            }
            else
            {
                cnObject.SetActive(false);
                enObject.SetActive(true);
            }
        }
    }
}
