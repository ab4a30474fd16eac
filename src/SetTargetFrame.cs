/*
 * Applies the inspector-set frame-rate target, 60 by default, once at Start.
 */
using UnityEngine;

public class SetTargetFrame : MonoBehaviour {

    [SerializeField]
    int mTargetFrame = 60;
    private void Start()
    {
        Application.targetFrameRate = mTargetFrame;
    }
}
