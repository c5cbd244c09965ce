/*
 * Declares an empty MonoBehaviour, so attaching it adds no behavior.
 */
using UnityEngine;

public class FoodColliderController : MonoBehaviour
{
}
