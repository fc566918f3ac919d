/*
 * Scene references for one stage: its rabbit, bear, their idle actions, the fruit spawn and target
 * points, and the fruit sorting order and bear facing that fruits read.
 */
using UnityEngine;

public class Level0Process : MonoBehaviour
{
    public Level0Rabbit rabbit;
    public IdleAction rabbitAction;
    public Level0Bear bear;
    public IdleAction bearAction;
    public Transform newFruitPoint;
    public Transform targetFruitPoint;
    
    [Space(20)]
    [Tooltip("水果相对于熊的渲染值，1在熊上，-1在熊下")]
    public int fruitsOrderInLayer = 0;
    [Tooltip("熊脸的朝向，1:向屏幕内，-1向屏幕外，0侧面")]
    public int orientation = 0;
}
