/*
 * Gives the obstacle a random sprite from its list when it starts.
 */
using UnityEngine;

public class Level3Obstacle : MonoBehaviour
{
    public Sprite[] randomSprites;

    void Start()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = randomSprites[Random.Range(0, randomSprites.Length)];
    }
}
