using UnityEngine;
namespace DRADELIX
{
    /// <summary>
    /// 单例基类：每个类型只保留一个实例，切换场景时不销毁
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so the next one in the scene is found.
                if (_instance == null)
                {
                    T[] instances = FindObjectsOfType<T>();
                    if (instances.Length > 0)
                    {
                        _instance = instances[0];
                    }
                }
                return _instance;
            }
        }

        void Awake()
        {
            // A second copy, as brought by a scene that holds one too, removes itself.
            if (Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
        }
    }
}
