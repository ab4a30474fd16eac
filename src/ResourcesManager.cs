/*
 * Loads two sets of number sprites, purple-black and red, from Resources once when the singleton
 * wakes, and serves them by short key. Each set holds the digits 0 to 9 plus a question sprite,
 * and the two getters look up one set each.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ResourcesManager : UnitySingleton<ResourcesManager>
{
    /// <summary>
    /// Keys are the last path segment, so "Sprites/Number/Red/7" is stored as "7" and the final
    /// entry as "question".
    /// </summary>
    private Dictionary<string, Sprite> mSpritePrefabDics_number_red = new Dictionary<string, Sprite>();
    private Dictionary<string, Sprite> mSpritePrefabDics_number_purple = new Dictionary<string, Sprite>();

    string[] path_number_purple = { "Sprites/Number/PurpleBlack/0",
                                    "Sprites/Number/PurpleBlack/1",
                                    "Sprites/Number/PurpleBlack/2",
                                    "Sprites/Number/PurpleBlack/3",
                                    "Sprites/Number/PurpleBlack/4",
                                    "Sprites/Number/PurpleBlack/5",
                                    "Sprites/Number/PurpleBlack/6",
                                    "Sprites/Number/PurpleBlack/7",
                                    "Sprites/Number/PurpleBlack/8",
                                    "Sprites/Number/PurpleBlack/9",
                                    "Sprites/Number/PurpleBlack/question"};
    string[] path_number_red = { "Sprites/Number/Red/0",
                                    "Sprites/Number/Red/1",
                                    "Sprites/Number/Red/2",
                                    "Sprites/Number/Red/3",
                                    "Sprites/Number/Red/4",
                                    "Sprites/Number/Red/5",
                                    "Sprites/Number/Red/6",
                                    "Sprites/Number/Red/7",
                                    "Sprites/Number/Red/8",
                                    "Sprites/Number/Red/9",
                                    "Sprites/Number/Red/question"};
    public override void Awake()
    {
        base.Awake();

        // A path that fails to load still gets its key, with a null sprite. A repeated file name
        // would make Add throw.
        for (int i = 0; i < path_number_purple.Length; ++i)
        {
            Sprite sprite = Resources.Load<Sprite>(path_number_purple[i]);

            mSpritePrefabDics_number_purple.Add(Path.GetFileName(path_number_purple[i]), sprite);
        }
        for (int i = 0; i < path_number_red.Length; ++i)
        {
            Sprite sprite = Resources.Load<Sprite>(path_number_red[i]);

            mSpritePrefabDics_number_red.Add(Path.GetFileName(path_number_red[i]), sprite);
        }
    }

    /// <summary>
    /// Returns null for any key not in the table. A multi-digit value such as "10" has no entry, so
    /// numbers must be looked up one digit at a time.
    /// </summary>
    public Sprite GetSpriteRed(string key)
    {
        Sprite res = null;
        mSpritePrefabDics_number_red.TryGetValue(key, out res);


        return res;

    }
    /// <summary>
    /// Performs the same lookup against the purple-black set.
    /// </summary>
    public Sprite GetSpritePurple(string key)
    {
        Sprite res = null;
        mSpritePrefabDics_number_purple.TryGetValue(key, out res);


        return res;

    }
}
