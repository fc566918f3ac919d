/*
 * At Start, gives every Text under this object, inactive ones included, LocalizationManager's
 * Chinese font when IsChinese() is true and its English font otherwise.
 */
using UnityEngine;
using UnityEngine.UI;


namespace DRADELIX
{
    public class LocalizedFont : MonoBehaviour
    {
        void Start()
        {
            var font = LocalizationManager.instance.enFont;
            if (LocalizationManager.instance.IsChinese())
            {
                font = LocalizationManager.instance.cnFont;
            }
            Text[] labels = gameObject.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].font = font;
            }
        }
    }
}
