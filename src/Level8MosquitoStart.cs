/*
 * A scripted insect placed in the scene rather than spawned from events. Start shifts it showMove
 * units right. It slides in when showFrame arrives and out when hideFrame arrives, each once,
 * flipping sprites on the controller's frame parity. It takes no input.
 */
using DG.Tweening;
using UnityEngine;
using DRADELIX;

public class Level8MosquitoStart : MonoBehaviour
{
    Vector3 showVec;
    [Header("移动")]
    public float showMove = 10.92f;
    public float hideMove = 11.6f;
    /// <summary>
    /// An absolute frame, unlike Level8Mosquito's offsets from a start frame.
    /// </summary>
    public float showFrame;
    bool isShow;
    public float hideFrame;
    bool isHide;
    [Header("动画")]
    public Sprite[] frameSprites;
    SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        showVec = transform.position;
        transform.position += Vector3.right * showMove;
    }

    void Update()
    {
        if (!isShow && LevelController.Instance.IsArriveFrame(showFrame))
        {
            isShow = true;
            showAction();
        }
        if (!isHide && LevelController.Instance.IsArriveFrame(hideFrame))
        {
            isHide = true;
            hideAction();
        }
        spriteRenderer.sprite = frameSprites[Level8Controller.Instance.currentFrame % 2];
    }

    void showAction()
    {
        transform.DOMoveX(showVec.x, 0.48f);
    }
    void hideAction()
    {
        transform.DOMoveX(showVec.x - hideMove, 0.32f);
    }

}
