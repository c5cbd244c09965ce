/*
 * When this object hits something tagged "food" or "singleHurtFood", it removes that transform
 * from the searchFood list on its "searchCollider" child, destroys it and lowers the shared food
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;


public class EatFood : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision) {
        if(collision.transform.tag == "food" || collision.transform.tag == "singleHurtFood") {
            transform.Find("searchCollider").GetComponent<searchFood>().foodObjs.Remove(collision.transform);
        
            Destroy(collision.gameObject);
            singleFoodManager.food_count--;
        }
    }
}
