/*
 * The first lookup picks the Chinese or English file from the system language and fills a
 * dictionary that later calls reuse. The language and file names in force at that moment therefore
 * hold for the object's life. The two font fields are not read here.
 */
using System.Collections.Generic;
using UnityEngine;
namespace DRADELIX
{
    /// <summary>
    /// 多语言管理：按系统语言读取Resources中的文本（LocalizationData格式的JSON），第一次取文本时读取
    /// </summary>
    public class LocalizationManager : SingletonMonoBehaviour<LocalizationManager>
    {
        /// <summary>
        /// A lowercase alias that returns the same shared Instance.
        /// </summary>
        public static LocalizationManager instance
        {
            get { return Instance; }
        }

        public Font enFont;
        public Font cnFont;

        [Header("文本文件（Resources下的路径）")]
        public string enFileName = "Localization/en";
        public string cnFileName = "Localization/cn";

        private Dictionary<string, string> localizedText;

        void loadLocalizedText(string fileName)
        {
            // The dictionary is made before the load, so a missing file leaves it empty rather
            // than null. Lookups then return their keys, and the load is not tried again.
            localizedText = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(fileName);
            if (asset == null)
            {
                Debug.LogError("Cannot find localization file " + fileName);
                return;
            }
            LocalizationData data = JsonUtility.FromJson<LocalizationData>(asset.text);
            for (int i = 0; i < data.items.Length; i++)
            {
                // A key listed twice keeps its last value.
                localizedText[data.items[i].key] = data.items[i].value;
            }
        }

        public bool IsChinese()
        {
            return Application.systemLanguage == SystemLanguage.Chinese
                || Application.systemLanguage == SystemLanguage.ChineseSimplified
                || Application.systemLanguage == SystemLanguage.ChineseTraditional;
        }

        /// <summary>
        /// 没有对应的文本时返回key本身
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            if (localizedText == null)
            {
                loadLocalizedText(IsChinese() ? cnFileName : enFileName);
            }
            string value;
            if (localizedText.TryGetValue(key, out value))
            {
                return value;
            }
            return key;
        }
    }
}
