/*
 * Spawns food over PhotonNetwork at random points inside a fixed rectangle: 100 in Awake, then 3
 * more every 3 seconds. The static food_count is shared by all instances and is checked before
 * each batch.
 */
using UnityEngine;

public class foodManager : MonoBehaviour
{
    public GameObject food;
    private float Xmin = -29.25f;
    private float Xmax = 126.34f;
    private float Ymin = -20.8f;
    private float Ymax = 63.76f;
    public static int food_count;
    private int max_food_count = 150;
    private void Awake() {
        InitFood();
    }
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("GenerateFood", 0f, 3.0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void GenerateFood() {
        // The check is strict and runs before a batch of three. At 150 the batch still runs and
        // the count becomes 153; the next call sees 153 > 150 and skips.
        if(food_count > max_food_count) {
            return;
        }
        for(int i = 0; i < 3; i++) {
                float x = Random.Range(Xmin, Xmax);
                float y = Random.Range(Ymin, Ymax);
                PhotonNetwork.Instantiate(food.name, new Vector3(x, y, 0f), Quaternion.identity, 0);
                food_count+=1;
        }
    }
    void InitFood() {
        for(int i=0; i<100;i++) {
                float x = Random.Range(Xmin, Xmax);
                float y = Random.Range(Ymin, Ymax);
                PhotonNetwork.Instantiate(food.name, new Vector3(x, y, 0), Quaternion.identity, 0);
                food_count+=1;
        }
 
    }
}
