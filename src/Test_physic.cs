/*
 * Forces a Rigidbody2D to move straight down at 1 unit per second.
 */
using UnityEngine;

public class Test_physic : MonoBehaviour {
    Rigidbody2D rigi;

    void Start()
    {
        rigi = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Setting the velocity every frame overwrites any speed that gravity or collisions added.
        rigi.velocity = -Vector2.up;
    }
}
