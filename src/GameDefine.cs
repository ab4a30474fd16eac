/*
 * Holds the shared tags, Unity layer indices, resource paths and scene name used by gameplay code,
 * plus a helper that builds a physics mask from several of those layers.
 */
using UnityEngine;
using PathologicalGames;
public class GameDefine
{
    public const string Tag_boom = "Boom";
    public const string Tag_player = "Player";

    public const int layer_obstacle = 8;

    /// <summary>
    /// 单向平台
    /// </summary>
    public const int layer_oneWay = 9;

    public const int layer_character = 10;

    public const int layer_boom = 11;

    public const int layer_blockEmpty = 12;

    public const int layer_boomKing = 16;

    /// <summary>
    /// 道具层级
    /// </summary>
    public const int layer_props = 17;

    /// <summary>
    /// 气泡道具层
    /// </summary>
    public const int layer_canPickUp = 18;

    public const int layer_gungunBoom = 27;

    public const string res_path_dataEditor = "Prefab/GameGlobal/DataEditor";
    public const string res_path_character = "Prefab/Character/Character";
    public const string res_path_characterAI01 = "Prefab/Character/CharacterAI_01";

    public const string Level_Choice_Scene_Name = "Scene/Level_Choice";

    /// <summary>
    /// Sets one bit per layer index: bits 11, 16, 17 and 27 give 2048 + 65536 + 131072 + 134217728
    /// = 134416384, and the can-pick-up layer 18 is not part of it.
    /// </summary>
    public static LayerMask propsLayerMask()
    {
        return (1 << layer_boom) | (1 << layer_boomKing) | (1 << layer_props) | (1 << layer_gungunBoom);
    }

}
