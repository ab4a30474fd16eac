// Stand-in for the EasyTouch Controls library (ETCJoystick, ETCButton, ETCTouchPad, ETCArea and
// its rectTransform() extension): the members the on-screen controls call.
using UnityEngine;

public class ETCJoystick : MonoBehaviour
{
    public enum JoystickArea { UserDefined, FullScreen, Left, Right, Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }
}

public class ETCButton : MonoBehaviour
{
    public delegate void OnDownHandler();
}

public class ETCTouchPad : MonoBehaviour { }

public class ETCArea : MonoBehaviour { }

public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component c) => c.transform as RectTransform;
}
