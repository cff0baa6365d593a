/*
 * Spins an obstacle each frame about rotationVector in local space, at a speed picked once in
 * Start between the min and max fields (for example, axis (0,0,1) at speed 100 turns 100° per
 * second); if the spawner's obstacle count is even, the Z angle is zeroed first.
 */
using UnityEngine;

public class RotateMe : MonoBehaviour
{
    [SerializeField] Vector3 rotationVector;
    float actualRotationSpeed;

    [SerializeField] float minRotationSpeed = 80;
    [SerializeField] float maxRotationSpeed = 130;

    public void Start()
    {
        if (PlatformSpawner.Instance.ObstacleCount % 2 == 0)
        {
            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        }

        actualRotationSpeed = Random.Range(minRotationSpeed, maxRotationSpeed);
    }

    public void Update()
    {
        transform.Rotate(rotationVector * actualRotationSpeed * Time.deltaTime);
    }
}
