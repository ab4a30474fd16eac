/*
 * Menu keys that InputNewManager maps raw keyboard and gamepad codes to before offering them to
 * KeyInputListener instances.
 */
namespace FenteDor
{
    public enum Key
    {
        Enter,
        Back,
        Left,
        Right,
        JoystickEnter,
        JoystickBack,
        JoystickUp,
        JoystickDown,
        JoystickLeft,
        JoystickRight,
    }
}
