/*
 * Draws a button that broadcasts the Pick_Together game event through EventCenter.
 */
using UnityEngine;

public class TestPickTogether :MonoBehaviour
{
    private void OnGUI()
    {
        if (GUI.Button(new Rect(100, 100, 100, 60), "pick together"))
        {
            EventCenter.Broadcast(EGameEvent.Pick_Together);
        }
    }
}
