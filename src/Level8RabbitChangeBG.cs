/*
 * Reveals a background through a mask while a rabbit crosses it, driven each Update after
 * StartRabbitChangeBackground.
 */
using UnityEngine;

public class Level8RabbitChangeBG : MonoBehaviour
{
    public GameObject rabbit;
    public SpriteRenderer changeBackgroundSR;
    RectTransform rabbitTF;

    bool isChange;
    Vector2 offset;
    void Update()
    {
        if(isChange)
        {
            change();
        }
    }

    public void StartRabbitChangeBackground()
    {
        rabbit.SetActive(true);
        rabbitTF = rabbit.GetComponent<RectTransform>();
        isChange = true;
    }

    /// <summary>
    /// While the rabbit's local x lies between 692 and -663, the mask offset is its distance from
    /// 692 over 1355: x 692 gives 0 and x 0 about 0.51. From 0.93, reached near x -568, it snaps to
    /// 1 and stops.
    /// </summary>
    void change()
    {
        if (rabbitTF.localPosition.x >= -663)
        {
            if (rabbitTF.localPosition.x <= 692)
            {
                offset = new Vector2((Mathf.Abs(rabbitTF.localPosition.x - 692)) / 1355, 0);
                changeBackgroundSR.material.SetTextureOffset("_Mask", offset);
            }
        }
        if(offset.x >= 0.93f)
        {
            changeBackgroundSR.material.SetTextureOffset("_Mask", new Vector2(1,0));
            isChange = false;
        }
    }
}
