/*
 * Serves obstacles from an inspector-set list, picked uniformly at random or by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleContainer : MonoBehaviour
{
    public static ObstacleContainer Instance;

    [SerializeField]
    private List<BaseObstacle> obstacles;

    public void Awake()
    {
        Instance = this;
    }

    public BaseObstacle GetRandomObstacle()
    {
        // The upper bound is exclusive, giving 0 to Count minus 1.
        int rnd = Random.Range(0, obstacles.Count);

        return obstacles[rnd];
    }

    public BaseObstacle GetSpecificObstacle(int index)
    {
        return obstacles[index];
    }
}
