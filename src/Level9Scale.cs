/*
 * At start, enlarges and lifts the listed objects when the screen is wider than the design aspect,
 * and leaves them unchanged otherwise.
 */
using UnityEngine;

public class Level9Scale : MonoBehaviour {

    [Header("需要缩放的游戏物体")]
    public GameObject[] scaleObjs;

    [Header("设计分辨率")]
    public float devWidth = 13.34f;
	public float devHeight = 7.5f;

    public float newDevWidth = 24.36f;
	public float newDevHeight = 11.25f;

    public float offsetY;

	// Use this for initialization
	void Start () 
    {
        float designAspect = devWidth / devHeight;

        float screenAspect = (float)Screen.width / Screen.height;

        //设置缩放
        float scale = (newDevWidth / (newDevHeight / (devHeight * 100)) - devWidth * 100) / (devWidth * 100);

        if (designAspect < screenAspect)
        {
            //更长的屏幕
            float scaleRate = (Screen.width / (Screen.height / (devHeight * 100)) - devWidth * 100) / (devWidth * 100);
            for (int i = 0; i < scaleObjs.Length; i++)
            {
                Debug.Log("设置缩放游戏物体：更长");
                scaleObjs[i].transform.localScale = new Vector3(scaleObjs[i].transform.localScale.x * (scaleRate + 1),
                                                                scaleObjs[i].transform.localScale.y * (scaleRate + 1),
                                                                1);
                scaleObjs[i].transform.position += new Vector3(0,scaleRate/scale * offsetY,0);
            }
        }

	}
}
