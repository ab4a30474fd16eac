/*
 * Shows a direction marker while touched, hides it on release, and rotates it to face each move
 * vector.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class JoyStickDirection : MonoBehaviour {

    public RectTransform direction;

    public void onTouchDown()
    {
        direction.gameObject.SetActive(true);
    }

    public void onTouchUp()
    {
        direction.gameObject.SetActive(false);
    }

    public void onMove(Vector2 dir)
    {
        float angle = Vector2.Angle(dir, Vector2.right);
        // Vector2.Angle is unsigned, so downward vectors are negated: (0, -1) gives -90 degrees.
        if (dir.y < 0)
            angle *= -1;
        direction.localEulerAngles = new Vector3(0, 0, angle);
    }


}
