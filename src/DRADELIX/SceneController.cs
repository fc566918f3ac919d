/*
 * Changes scenes by name through SceneManager. The Loading route first loads the Loading scene. A
 * coroutine on this object, which survives loads as a singleton, then waits loadingTime before
 * loading the target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace DRADELIX
{
    /// <summary>
    /// 场景跳转：直接跳转，或经过Loading场景跳转
    /// </summary>
    public class SceneController : SingletonMonoBehaviour<SceneController>
    {
        [Tooltip("Loading场景停留时间，单位秒")]
        public float loadingTime = 0.5f;

        public void GotoScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>
        /// 先显示Loading场景，再跳转到目标场景
        /// </summary>
        public void GotoSceneLoading(string sceneName)
        {
            SceneManager.LoadScene("Loading");
            StartCoroutine(IE_loadScene(sceneName));
        }

        IEnumerator IE_loadScene(string sceneName)
        {
            // WaitForSeconds counts scaled time, so with timeScale 0 the target never loads.
            yield return new WaitForSeconds(loadingTime);
            SceneManager.LoadScene(sceneName);
        }

        public string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }
    }
}
