/*
 * Default menu listener registered by InputNewManager.initialise. Outside the scene named "Main",
 * it turns Back and JoystickBack into opening the settings page and Enter into opening the chat
 * page, each with a confirmation sound.
 */
using UnityEngine;
using FenteDor;
using UnityEngine.SceneManagement;

public class UIHolderKeyInput : KeyInputListener
{
    Scene mCence;
    public UIHolderKeyInput() { }

    public bool KeyPress(Key key)
    {
        mCence= SceneManager.GetActiveScene();
        // In the Main scene every key is claimed without any action being taken.
        if(mCence.name== "Main")
        {
            return true;
        }
      
         switch (key)
        {
            case Key.Back:
                MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
                MonoSingleton<FenteDor.UI.UIManager>.Instance.open(FenteDor.UI.UIManager.UIType.UI_Setting);
                return true;
            // Differs from Back only by also setting mTrueJoyOrKey and dispatching
            // JoystickSetting.
            case Key.JoystickBack:
                MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
                MonoSingleton<FenteDor.UI.UIManager>.Instance.open(FenteDor.UI.UIManager.UIType.UI_Setting);
                InputNewManager.Instance.mTrueJoyOrKey = true;
                Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.JoystickSetting);
                return true;
            case Key.Enter:
                MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_ok);
                MonoSingleton<FenteDor.UI.UIManager>.Instance.open(FenteDor.UI.UIManager.UIType.UI_Chat);
                return true;
        }

        // Other keys, such as JoystickEnter and the directions, stay unclaimed.
        return false;
    }

    public bool KeyRelease(Key key)
    {
        return false;
    }
}
