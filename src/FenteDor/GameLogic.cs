/*
 * Keeps one game object alive across scene loads that owns the static player data and lazily
 * supplies a buff data editor. Awake registers the first instance and creates a fresh PlayerData
 * for it, destroying any later duplicate, Update advances that data's time stamp during a ready
 * session, and OnDestroy of the registered instance disposes it.
 */
using UnityEngine;

namespace FenteDor
{
    public class GameLogic : MonoBehaviour
    {
        #region static
        public static GameLogic mInstance;
        #region test
        public static PlayerData mPlayData;
        #endregion
        #endregion

        #region system
        #region 
        void Awake()
        {
            if (mInstance != null)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                mInstance = this;
                DontDestroyOnLoad(gameObject);
            }
            mPlayData = new PlayerData();
        }
        void Start()
        {
            // Reading the property makes the editor get found or created at startup rather than on
            // first use.
            BuffDataEditor tEditor = mBuffDataEditor;

        }
        void OnDestroy()
        {
            if (mInstance != this)
            {
                return;
            }
            mPlayData.Dispose();
        }
        #endregion

        #region
        void Update()
        {
            // A zero stamp is left untouched; otherwise it grows by elapsed milliseconds, about
            // 16.7 per frame at 60 fps.
            if (mPlayData.isSWSessionReady && mPlayData.stamp != 0)
            {
                mPlayData.stamp += Time.deltaTime * 1000f;
            }
        }

        public delegate void DeleFixedUpdate();
        #endregion


        #endregion
        private BuffDataEditor _buffDataEditor;
        [HideInInspector]
        public BuffDataEditor mBuffDataEditor
        {
            get
            {
                // An editor already in the scene is preferred; only when none exists is the prefab
                // loaded from Resources, instantiated and parented under this object.
                if (_buffDataEditor == null)
                {
                    _buffDataEditor = GameObject.FindObjectOfType<BuffDataEditor>();
                    if (_buffDataEditor == null)
                    {
                        GameObject t = Resources.Load(GameDefine.res_path_dataEditor) as GameObject;
                        t = GameObject.Instantiate(t) as GameObject;
                        _buffDataEditor = t.GetComponent<BuffDataEditor>();
                        _buffDataEditor.transform.parent = transform;
                    }
                }
                return _buffDataEditor;
            }
        }
    }
}
