/*
 * Each frame, scales and offsets the "_Mask" texture on this sprite's material so one tile spans
 * the circle's diameter and its corner sits at maskCenter minus maskRadius, over a Weight by
 * Height area.
 */
using UnityEngine;

public class BlackMask : MonoBehaviour {

    public Vector2 maskCenter;
    public float maskRadius;
    public float Weight = 13.34f;
    public float Height = 7.5f;
    private SpriteRenderer blackRenderer;
    private float mask2Radius;
    private Vector2 size;
    private Vector2 offset;
    void Start()
    {
        blackRenderer = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        circular();
	}

    void circular()
    {
        mask2Radius = maskRadius * 2;
        size = new Vector2(this.Weight / mask2Radius, this.Height / mask2Radius);
        // Distance from the area's left edge to the circle's left edge, counted in diameters and
        // negated: centre 0, radius 1, Weight 13.34 gives -(0-1+6.67)/2 = -2.835.
        offset = new Vector2(-(maskCenter.x - maskRadius + this.Weight / 2) / mask2Radius, -(maskCenter.y - maskRadius + Height / 2) / mask2Radius);
        blackRenderer.material.SetTextureScale("_Mask", size);
        blackRenderer.material.SetTextureOffset("_Mask", offset);
    }
}
