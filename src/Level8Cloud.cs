/*
 * Makes the right cloud sprite see-through where the left cloud sprite overlaps it, by rewriting
 * the pixels of the right texture on each Move call. Start caches pixel copies of both sprite
 * textures and of rightDefaultTx. Each pass first restores the default pixels, then recolours the
 * overlapping ones and uploads the result with Apply. Reading and writing texture pixels requires
 * the textures to be readable.
 */
using UnityEngine;

public class Level8Cloud : MonoBehaviour {

    public SpriteRenderer leftSR;
    public SpriteRenderer rightSR;

    

    public Texture2D rightDefaultTx;

    Color[] leftColors;
    Color[] rightColors;
    Color[] rightDefaultColors;

    float newAlpha;

    int width;
	int height;

    // Use this for initialization
    void Start() 
    {
        width = rightDefaultTx.width;
		height = rightDefaultTx.height;

        leftColors = leftSR.sprite.texture.GetPixels();
        rightColors = rightSR.sprite.texture.GetPixels();

        rightDefaultColors = rightDefaultTx.GetPixels();
    }
	
	// Update is called once per frame
	void Update () 
    {

	}

    public Transform leftTF;
    public Transform rightTF;

    int leftOffsetX;
    int rightOffsetX;

    public void Move()
    {
        SetRightTextureColor();
        print("Move");        
    }
    //设置右侧云的颜色
    void SetRightTextureColor()
    {
        //刷新颜色：先恢复默认颜色，上次变透明的像素不会留下
        rightSR.sprite.texture.SetPixels(rightDefaultColors);
        for (int i = 0; i < rightDefaultColors.Length; i++)
        {
            // Each offset is the world x of its transform times 100, rounded, and it shifts the
            // flat pixel index.
            leftOffsetX = -Mathf.RoundToInt(100 * leftTF.position.x);
            rightOffsetX = Mathf.RoundToInt(100 * rightTF.position.x);

            if(i + leftOffsetX > 0 && i + leftOffsetX < rightDefaultColors.Length
                    && i + rightOffsetX >= 0 && i + rightOffsetX< rightDefaultColors.Length
                    && leftColors[i + leftOffsetX].a != 0 
                    && rightDefaultColors[i + rightOffsetX].a != 0)
            {

                // The written pixel is black. Its alpha is 0 under a strongly opaque left pixel,
                // and otherwise at most 0.5 minus the left alpha: a left alpha of 0.2 with a right
                // alpha of 0.9 gives min(0.9, 0.3) = 0.3.
                if(leftColors[i + leftOffsetX].a >= 0.5f)
                {
                    newAlpha = 0;
                }
                else
                {
                    newAlpha =  Mathf.Clamp(rightDefaultColors[i + rightOffsetX].a ,0, 0.5f - leftColors[i + leftOffsetX].a);
                }
                rightSR.sprite.texture.SetPixel((i )% width - rightOffsetX, (i) / (width ),new Color(0, 0, 0, newAlpha) );   
            }         
        }
        rightSR.sprite.texture.Apply();
    }
}
