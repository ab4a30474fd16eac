/*
 * Plays background music, prop, settlement and interface sounds, each group on its own AudioSource
 * child, and sets mixer volumes from saved settings. On Start, init finds the four sources and
 * fills one enum-keyed clip dictionary per group from Resources. The play methods look up a clip
 * by enum value and warn and return when it is missing. Otherwise they stop whatever that source
 * was playing and start the new clip. initialise is a separate step that pushes both saved volumes
 * into the mixers.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoSingleton<AudioManager>
{
    /// <summary>
    /// There is one source per group, and each holds a single clip, so a new request on a group
    /// cuts off the sound already playing in it.
    /// </summary>
    private AudioSource mBGMAudioSource;
    private AudioSource mPropsAudioSource;
    private AudioSource mUIAudioSource;
    private AudioSource mOtherAudioSource;
    /// <summary>
    /// Mixer group whose mixer must expose the SoundVolume parameter set by updateAudioVolume.
    /// </summary>
    [SerializeField]
    [Tooltip("SoundEffect")]
    private AudioMixerGroup mSoundMixer;
    /// <summary>
    /// Mixer group whose mixer must expose the MusicVolume parameter set by updateBGMVolume.
    /// </summary>
    [SerializeField]
    [Tooltip("BGM")]
    private AudioMixerGroup mBGMMixer;
    /// <summary>
    /// Entries hold whatever Resources.Load returned, so a member with no matching asset maps to
    /// null and lookups of it end in a warning.
    /// </summary>
    private Dictionary<PlayerAudioType, AudioClip> mPlayerAudioList = new Dictionary<PlayerAudioType, AudioClip>();
    private Dictionary<PropsAudioType, AudioClip> mPropsAudioList = new Dictionary<PropsAudioType, AudioClip>();
    private Dictionary<BGMType, AudioClip> mBGMList = new Dictionary<BGMType, AudioClip>();
    private Dictionary<UIAudioType, AudioClip> mUIAudioList = new Dictionary<UIAudioType, AudioClip>();
    private Dictionary<SettlementAudioType, AudioClip> mSettlementAudioList = new Dictionary<SettlementAudioType, AudioClip>();
    /// <summary>
    /// Set only at the end of init, so an exception partway through leaves it false. A later call
    /// would then re-add keys and make Dictionary.Add throw.
    /// </summary>
    private bool mInitialise = false;

    // Use this for initialization
    void Start()
    {
        init();
    }

	/// <summary>
	/// Reads setting fields one (music) and two (effects) as integers scaled by 0.1, so a stored 7
	/// becomes 0.7. int.Parse throws FormatException on non-numeric text. Neither init nor Start
	/// calls this method, and it needs both mixer groups assigned.
	/// </summary>
	public void initialise()
	{
		GameSettingOther setting = Singleton<SettingData>.Instance.GetSettingData("AudioSetting");

		int bgmVolume = int.Parse(setting.one);
		int audioVolume = int.Parse(setting.two);
		updateAudioVolume(audioVolume * 0.1f);
		updateBGMVolume(bgmVolume * 0.1f);
	}

    void init()
    {
        if (mInitialise)
        {
            return;
        }
        // transform.Find returns null for a missing child, so each of the four named children must
        // exist or GetComponent throws NullReferenceException.
        mBGMAudioSource = transform.Find("BGM").GetComponent<AudioSource>();
        mPropsAudioSource = transform.Find("PropsAudio").GetComponent<AudioSource>();
        mOtherAudioSource = transform.Find("OtherAudio").GetComponent<AudioSource>();
        mUIAudioSource = transform.Find("UIAudio").GetComponent<AudioSource>();
        initialiseBGM();
        initialisePlayerAudio();
        initialisePropsAudio();
        initialiseSettlement();
        initialiseUIAudio();
        mInitialise = true;
    }

    /// <summary>
    /// Maps a 0..1 level linearly to decibels: 1 gives 20, 0.7 gives 2 and 0.5 gives -10. Small
    /// positive values sit just above -40, and exactly 0 jumps to -100 to silence the group.
    /// </summary>
    public void updateBGMVolume(float v)
    {
        mBGMMixer.audioMixer.SetFloat("MusicVolume", v != 0f ? (60f * v) - 40f : -100f);
    }

    public void updateAudioVolume(float v)
    {
        // Uses the same mapping as updateBGMVolume, applied to the effects mixer.
        mSoundMixer.audioMixer.SetFloat("SoundVolume", v != 0f ? (60f * v) - 40f : -100f);
    }

    public void changeBGM(BGMType type)
    {
        AudioClip clip = null;
        mBGMList.TryGetValue(type, out clip);
        if (clip == null)
        {
            Debug.LogWarning("AudioClip with player named " + type + " is not add to the list!");
            return;
        }
        // Compares clips by name, so asking for the track already set does not restart it.
        if (mBGMAudioSource.clip.name == clip.name)
            return;
        mBGMAudioSource.Stop();
        mBGMAudioSource.clip = clip;
        mBGMAudioSource.Play();
    }

    public void propsAudio(PropsAudioType type)
    {
        AudioClip clip = null;
        mPropsAudioList.TryGetValue(type, out clip);
        if (clip == null)
        {
            Debug.LogWarning("AudioClip with player named " + type + " is not add to the list!");
            return;
        }
        // Stopping and then playing on one source means rapid prop requests cut each other off,
        // and only the latest is heard.
        mPropsAudioSource.Stop();
        mPropsAudioSource.clip = clip;
        mPropsAudioSource.Play();
    }

    /// <summary>
    /// Plays settlement clips on the OtherAudio source, with the same stop-then-play rule.
    /// </summary>
    public void otherPlayer(SettlementAudioType type)
    {
        AudioClip clip = null;
        mSettlementAudioList.TryGetValue(type, out clip);
        if (clip == null)
        {
            Debug.LogWarning("AudioClip with player named " + type + " is not add to the list!");
            return;
        }
        mOtherAudioSource.Stop();
        mOtherAudioSource.clip = clip;
        mOtherAudioSource.Play();
    }

    public void uiAudio(UIAudioType type)
    {
        // snd_none means no sound, so the method returns without the missing-clip warning.
        if (type == UIAudioType.snd_none)
        {
            return;
        }
        AudioClip clip = null;
        mUIAudioList.TryGetValue(type, out clip);
        if (clip == null)
        {
            Debug.LogWarning("AudioClip with player named " + type + " is not add to the list!");
            return;
        }
        mUIAudioSource.Stop();
        mUIAudioSource.clip = clip;
        mUIAudioSource.Play();
    }

    /// <summary>
    /// Returns the clip, or null after a warning, for callers to play on their own source; this
    /// manager's sources are left untouched.
    /// </summary>
    public AudioClip getAudioClip(PlayerAudioType type)
    {
        AudioClip clip = null;
        mPlayerAudioList.TryGetValue(type, out clip);
        if (clip == null)
        {
            Debug.LogWarning("AudioClip with player named " + type + " is not add to the list!");
        }
        return clip;
    }
    /// <summary>
    /// Reads the same dictionary that propsAudio plays from.
    /// </summary>
    public AudioClip getAudioClip(PropsAudioType type)
    {
        AudioClip clip = null;
        mPropsAudioList.TryGetValue(type, out clip);
        if (clip == null)
        {
            Debug.LogWarning("AudioClip with player named " + type + " is not add to the list!");
        }
        return clip;
    }

    /// <summary>
    /// Builds each Resources path from the enum member's name, so a member X loads Audio/Player/X.
    /// Enum.GetValues lists members that share a numeric value more than once, which would make Add
    /// throw on the repeat.
    /// </summary>
    void initialisePlayerAudio()
    {
        string path = "Audio/Player/";
        foreach (PlayerAudioType type in System.Enum.GetValues(typeof(PlayerAudioType)))
        {
            string resourcesPath = path + type;
            mPlayerAudioList.Add(type, Resources.Load<AudioClip>(resourcesPath));
        }
    }

    /// <summary>
    /// Follows the same pattern as initialisePlayerAudio, under Audio/Props/.
    /// </summary>
    void initialisePropsAudio()
    {
        string path = "Audio/Props/";
        foreach (PropsAudioType type in System.Enum.GetValues(typeof(PropsAudioType)))
        {
            string resourcesPath = path + type;
            mPropsAudioList.Add(type, Resources.Load<AudioClip>(resourcesPath));
        }
    }

    void initialiseBGM()
    {
        string path = "Audio/BGM/";
        foreach (BGMType type in System.Enum.GetValues(typeof(BGMType)))
        {
            string resourcesPath = path + type;
            mBGMList.Add(type, Resources.Load<AudioClip>(resourcesPath));
        }
    }

    void initialiseSettlement()
    {
        string path = "Audio/Settlement/";
        foreach (SettlementAudioType type in System.Enum.GetValues(typeof(SettlementAudioType)))
        {
            string resourcesPath = path + type;
            mSettlementAudioList.Add(type, Resources.Load<AudioClip>(resourcesPath));
        }
    }

    void initialiseUIAudio()
    {
        string path = "Audio/UI/";
        foreach (UIAudioType type in System.Enum.GetValues(typeof(UIAudioType)))
        {
            string resourcesPath = path + type;
            mUIAudioList.Add(type, Resources.Load<AudioClip>(resourcesPath));
        }
    }

    /// <summary>
    /// Coroutine that fills the same five dictionaries from files under the streaming assets folder
    /// instead of Resources, one folder and one file at a time. Each file's key is its name up to
    /// the first dot, parsed as an enum member, and its decoder follows the extension. Enum.Parse
    /// throws on names that match no member. Add throws on keys already present, including any
    /// loaded by init.
    /// </summary>
    IEnumerator initialiseWithSteamingAssets()
    {
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Application.streamingAssetsPath + "/Audio/BGM/");
            FileInfo[] files = dirInfo.GetFiles();
            for (int i = 0; i < files.Length; ++i)
            {
                // Skips Unity .meta companion files, and also any other name ending in meta.
                if (files[i].Name.EndsWith("meta"))
                    continue;
                Debug.Log("BGM:" + files[i].FullName);
                WWW www = new WWW("file://" + files[i].FullName);
                // Suspends the coroutine until this download finishes, so files load strictly in
                // sequence.
                yield return www;
                if (www.isDone)
                {
                    string fileName = files[i].Name;
                    // Example: A.mp3 gives the text A. A name with no dot makes IndexOf return -1,
                    // and Substring then throws ArgumentOutOfRangeException.
                    BGMType type = (BGMType)System.Enum.Parse(typeof(BGMType), fileName.Substring(0, fileName.IndexOf(".")));
                    AudioType audioType = AudioType.UNKNOWN;
                    // Only .mp3 and .wav are mapped; any other extension is passed as UNKNOWN.
                    switch (files[i].Extension)
                    {
                        case ".mp3":
                            audioType = AudioType.MPEG;
                            break;
                        case ".wav":
                            audioType = AudioType.WAV;
                            break;
                        default:
                            break;
                    }
                    // The arguments request a 2D clip that is loaded fully rather than streamed.
                    AudioClip clip = www.GetAudioClip(false, false, audioType);
                    if (clip != null)
                    {
                        // Renaming to the enum name matters because changeBGM compares clips by
                        // name.
                        clip.name = type.ToString();
                        mBGMList.Add(type, clip);
                    }
                }
                www.Dispose();
            }
        }

        {
            DirectoryInfo dirInfo = new DirectoryInfo(Application.streamingAssetsPath + "/Audio/Player/");
            FileInfo[] files = dirInfo.GetFiles();
            for (int i = 0; i < files.Length; ++i)
            {
                if (files[i].Name.EndsWith("meta"))
                    continue;
                WWW www = new WWW("file://" + files[i].FullName);
                yield return www;
                if (www.isDone)
                {
                    string fileName = files[i].Name;
                    PlayerAudioType type = (PlayerAudioType)System.Enum.Parse(typeof(PlayerAudioType), fileName.Substring(0, fileName.IndexOf(".")));
                    AudioType audioType = AudioType.UNKNOWN;
                    switch (files[i].Extension)
                    {
                        case ".mp3":
                            audioType = AudioType.MPEG;
                            break;
                        case ".wav":
                            audioType = AudioType.WAV;
                            break;
                        default:
                            break;
                    }
                    // Unlike the BGM block, this stores the clip without a null check or rename.
                    mPlayerAudioList.Add(type, www.GetAudioClip(false, false, audioType));
                }
                www.Dispose();
            }
        }

        {
            // Props files follow the same steps as the Player block.
            DirectoryInfo dirInfo = new DirectoryInfo(Application.streamingAssetsPath + "/Audio/Props/");
            FileInfo[] files = dirInfo.GetFiles();
            for (int i = 0; i < files.Length; ++i)
            {
                if (files[i].Name.EndsWith("meta"))
                    continue;
                WWW www = new WWW("file://" + files[i].FullName);
                yield return www;
                if (www.isDone)
                {
                    string fileName = files[i].Name;
                    PropsAudioType type = (PropsAudioType)System.Enum.Parse(typeof(PropsAudioType), fileName.Substring(0, fileName.IndexOf(".")));
                    AudioType audioType = AudioType.UNKNOWN;
                    switch (files[i].Extension)
                    {
                        case ".mp3":
                            audioType = AudioType.MPEG;
                            break;
                        case ".wav":
                            audioType = AudioType.WAV;
                            break;
                        default:
                            break;
                    }
                    mPropsAudioList.Add(type, www.GetAudioClip(false, false, audioType));
                }
                www.Dispose();
            }
        }

        {
            // Settlement files follow the same steps.
            DirectoryInfo dirInfo = new DirectoryInfo(Application.streamingAssetsPath + "/Audio/Settlement/");
            FileInfo[] files = dirInfo.GetFiles();
            for (int i = 0; i < files.Length; ++i)
            {
                if (files[i].Name.EndsWith("meta"))
                    continue;
                WWW www = new WWW("file://" + files[i].FullName);
                yield return www;
                if (www.isDone)
                {
                    string fileName = files[i].Name;
                    SettlementAudioType type = (SettlementAudioType)System.Enum.Parse(typeof(SettlementAudioType), fileName.Substring(0, fileName.IndexOf(".")));
                    AudioType audioType = AudioType.UNKNOWN;
                    switch (files[i].Extension)
                    {
                        case ".mp3":
                            audioType = AudioType.MPEG;
                            break;
                        case ".wav":
                            audioType = AudioType.WAV;
                            break;
                        default:
                            break;
                    }
                    mSettlementAudioList.Add(type, www.GetAudioClip(false, false, audioType));
                }
                www.Dispose();
            }
        }

        {
            // UI files follow the same steps; snd_none needs no file, since uiAudio never looks it
            // up.
            DirectoryInfo dirInfo = new DirectoryInfo(Application.streamingAssetsPath + "/Audio/UI/");
            FileInfo[] files = dirInfo.GetFiles();
            for (int i = 0; i < files.Length; ++i)
            {
                if (files[i].Name.EndsWith("meta"))
                    continue;
                WWW www = new WWW("file://" + files[i].FullName);
                yield return www;
                if (www.isDone)
                {
                    string fileName = files[i].Name;
                    UIAudioType type = (UIAudioType)System.Enum.Parse(typeof(UIAudioType), fileName.Substring(0, fileName.IndexOf(".")));
                    AudioType audioType = AudioType.UNKNOWN;
                    switch (files[i].Extension)
                    {
                        case ".mp3":
                            audioType = AudioType.MPEG;
                            break;
                        case ".wav":
                            audioType = AudioType.WAV;
                            break;
                        default:
                            break;
                    }
                    mUIAudioList.Add(type, www.GetAudioClip(false, false, audioType));
                }
                www.Dispose();
            }
        }
    }
}
