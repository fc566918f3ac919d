/*
 * Marked [Serializable] so Unity serialization can fill an items array of key/value string pairs.
 */
using System;
using UnityEngine;
 
namespace DRADELIX
{
    [Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }
 
    [Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }
}
