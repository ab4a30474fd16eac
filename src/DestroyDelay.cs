/*
 * Destroys its own GameObject delay seconds after Start, or, when isAnimationCallback is set,
 * delay seconds after OnAnimationFinish is called.
 */
using UnityEngine;

/// <summary>
/// 延时删除自身组件
/// </summary>
public class DestroyDelay : MonoBehaviour
{
    public  bool isAnimationCallback = false;  //默认不是动画回调函数

    public float delay = 5.0f;
    public  void OnAnimationFinish()
    {
        Destroy(gameObject, delay);
    }

    private void Start()
    {
        if (!isAnimationCallback)
        {
            Destroy(gameObject, delay);
        }
       
    }
}
