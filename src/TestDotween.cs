/*
 * Shakes the main camera with DOTween when A is pressed.
 */
using UnityEngine;
using DG.Tweening;

public class TestDotween : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            ShakeScccreen();
        }
    }

    void ShakeScccreen()
    {
        // The shake lasts 2 s with a strength of 5 on x and y, 10 vibrato and 90 randomness.
        Camera.main.DOShakePosition(2f, new Vector3(5, 5, 0), 10, 90);
    }
}
