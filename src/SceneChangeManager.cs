/*
 * Loads the scene named level_test, replacing the current one, when JumpToGameScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeManager : UnitySingleton<SceneChangeManager>
{
    public override void Awake()
    {
        base.Awake();
    }

    public void JumpToGameScene()
    {
        SceneManager.LoadScene("level_test");
    }
}
