/*
 * Keeps food prefabs scattered over a fixed rectangle of the map. Start spawns 40 of each prefab
 * in allFoodList, then GenerateFood tops up every 1.5 seconds, with the first call right away. The
 * static food_count is raised here for each spawned item and lowered by
 * singlePlayerColliderManager for each eaten item, so the spawn rate follows how much food is
 * left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class singleFoodManager : MonoBehaviour
{
    public List<GameObject> allFoodList=new List<GameObject>();
    public static int food_count;
    private float Xmin = -29.25f;
    private float Xmax = 126.34f;
    private float Ymin = -20.8f;
    private float Ymax = 63.76f;
    private int max_food_count=200;
    void Start()
    {
        InitFood();
        InvokeRepeating("GenerateFood", 0f, 1.5f);
    }
    void GenerateFood()
    {
        // Only a count above 200 stops spawning. At exactly 200 one more batch still appears, so
        // the count can pass 200.
        if (food_count>max_food_count)
        {
            return;
        }
        else if (food_count < 100)
        {
            // Below 100, four batches of 6 random prefabs add 24 items per call. Integer
            // Random.Range excludes its upper bound, so any index of allFoodList can be picked.
            generateNFood(allFoodList[UnityEngine.Random.Range(0, allFoodList.Count)], 6);
            generateNFood(allFoodList[UnityEngine.Random.Range(0, allFoodList.Count)], 6);
            generateNFood(allFoodList[UnityEngine.Random.Range(0, allFoodList.Count)], 6);
            generateNFood(allFoodList[UnityEngine.Random.Range(0, allFoodList.Count)], 6);
        }
        else
        {
            // Integer Range(3, 6) gives 3 to 5 of allFoodList[1] and Range(2, 5) gives 2 to 4 of
            // allFoodList[0], so this branch needs at least two prefabs in the list.
            if(singleMapManager.healthFoodMoreTime)
            {
                // 生成更多的生命食物
                generateNFood(allFoodList[1], UnityEngine.Random.Range(3, 6));
                generateNFood(allFoodList[0], UnityEngine.Random.Range(2, 5));
                generateNFood(allFoodList[UnityEngine.Random.Range(0, allFoodList.Count)], UnityEngine.Random.Range(1, 5));
                generateNFood(allFoodList[UnityEngine.Random.Range(0, allFoodList.Count)], UnityEngine.Random.Range(1, 5));
            }
            else
            {
                generateNFood(allFoodList[UnityEngine.Random.Range(0, allFoodList.Count)], UnityEngine.Random.Range(1, 5));
                generateNFood(allFoodList[UnityEngine.Random.Range(0, allFoodList.Count)], UnityEngine.Random.Range(1, 5));
            }
        }
    }
    void generateNFood(GameObject theFood, int n)
    {
        for (int i = 0; i < n; i++)
        {
            float x = UnityEngine.Random.Range(Xmin, Xmax);
            float y = UnityEngine.Random.Range(Ymin, Ymax);
            Instantiate(theFood, new Vector3(x, y, 0f), Quaternion.identity);
        }
        // Positions are uniform in the rectangle, with both ends included for the float Range. The
        // count is raised by n once, after all n items are spawned.
        food_count += n;
    }
    void InitFood()
    {
        foreach (var item in allFoodList)
        {
            generateNFood(item, 40);
        }
    }
}
