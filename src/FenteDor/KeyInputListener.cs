/*
 * A page or helper that InputNewManager offers menu keys to, newest registration first. KeyPress
 * returns true to claim the key, which stops it going to older listeners.
 */
namespace FenteDor
{
    public interface KeyInputListener
    {
        bool KeyPress(Key key);
        bool KeyRelease(Key key);
    }
}
