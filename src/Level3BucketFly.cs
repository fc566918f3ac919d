/*
 * Launches a bucket as a simple projectile. ThrowBucket shows the chosen child, derives a launch
 * velocity from that child's facing and sets isMove. FixedUpdate then adds gravity and tilts the
 * object along its path, and Update destroys it once it leaves the x ±10, y ±5 box.
 */
using UnityEngine;

public class Level3BucketFly : MonoBehaviour
{
    public GameObject[] bucketObjs;
    public float Power = 10;
    public float Gravity = -10;
    private bool isMove;
    private Vector3 GritySpeed = Vector3.zero;
    private Vector3 direction;
    public float Angle;
    private Vector3 MoveSpeed;
    private float dTime;
    private Vector3 currentAngle;

    void Update()
    {
        if (isMove)
        {
            if (transform.position.y > 5 || transform.position.y < -5 || transform.position.x < -10 || transform.position.x > 10)
            {
                Destroy(gameObject);
            }
        }
    }

    void FixedUpdate()
    {
        if (!isMove)
        {
            return;
        }
        // Gravity speed grows with the time since launch; with Gravity at -10 it reaches -5 after
        // half a second.
        GritySpeed.y = Gravity * (dTime += Time.fixedDeltaTime);
        transform.position += (MoveSpeed + GritySpeed) * Time.fixedDeltaTime;
        // Atan of vertical over horizontal speed keeps the bucket pointed along its current flight
        // direction.
        currentAngle.z = Mathf.Atan((MoveSpeed.y + GritySpeed.y) / MoveSpeed.x) * Mathf.Rad2Deg;
        transform.eulerAngles = currentAngle;
    }

    public void ThrowBucket(int index)
    {
        if (LevelController.Instance.isTeachingScene)
        {
            transform.position = transform.position + Vector3.up * 0.5f;
        }
        for (int i = 0; i < bucketObjs.Length; i++)
        {
            if (i == index)
            {
                bucketObjs[i].SetActive(true);
                direction = bucketObjs[i].transform.right;
                // Vector3.Angle is unsigned, from 0 to 180, so the launch velocity is world right
                // turned counterclockwise by that angle and scaled by Power.
                Angle = Vector3.Angle(direction, Vector3.right);
                MoveSpeed = Quaternion.Euler(new Vector3(0, 0, Angle)) * (Vector3.right) * Power;
                currentAngle = Vector3.zero;
            }
            else
            {
                bucketObjs[i].SetActive(false);
            }
        }
        isMove = true;
    }
}
