/*
 * Shows a blinking warning marker above a falling unit. While the unit is at local y 6.3 or higher
 * and not caught, a prefab named after mCurType is loaded from Resources. The prefab is placed at
 * the unit's x near the top edge of the camera view. On creation the prefab's height, rotation,
 * scale and colour rules are decided by type, and every frame they are re-applied while the alpha
 * blinks. The marker is destroyed when the unit drops below 6.3 or is caught, and when the
 * component is disabled.
 */
using UnityEngine;
using FenteDor.Level;
using FenteDor.Unit.Character;
using FenteDor.Unit;
using FenteDor.Unit.Props;

public class FlashSetting : MonoBehaviour
{
    public enum DropType
    {
        NumberBoom,
        TouchBoom,
        MissileBoom,
        NuclearBoomSmall,
        NuclearBoomBig,
        QueenBoom,
        KingBoom,
        Shiled,
        MushRoom,
        Character,
        Props,
        Weight,
        Magnet,
        Knuckles,
        Fan,
        GungunBoom,
        GungunBoomOpen,
        Excavator,
        Brand,
        Leaf,
        GateWay,
        UFO,
        GungunProps,
        GungunPropsOpen,

        PropsFrog,
        ProPsControl,
        ControlBoom,
        PropsDice,
        PropsBigLight,
        PropsRobot,
    }
    /// <summary>
    /// 物品掉落的预警
    /// </summary>

    public DropType mCurType;
    [Tooltip("在屏幕中的高度")]
    float mHeight=5f;
    float mConstHeight=5f;
    [Tooltip("是否转变角度")]
    bool isChangeRotation = false;
    [Tooltip("是否改变大小")]
    bool isChangeScale = false;
    [Tooltip("改变的尺寸值")]
    Vector3 mScaleV;

    /// <summary>
    /// This flag, isChangeRotation and isChangeScale are only ever set to true. Once a type sets
    /// them, every later warning from this component reapplies them.
    /// </summary>
    bool mChangeColor = false;

    UnitControl mUnitControl;
    UnitMoveCommon mUnitCommon;
    GameObject mPrefab;
    bool isDrop;
    SpriteRenderer mSpriteRender;

    bool mUpdateAlpha = false;
    float mChangeAlphaDelta = 0;
    /// <summary>
    /// Current blink alpha, toggled between 100 and 0. A new marker starts from whatever value the
    /// previous one ended on.
    /// </summary>
    int mCurrentAlpha = 100;

    private void Awake()
    {
        mUnitControl = transform.GetComponent<UnitControl>();
        mUnitCommon  = transform.GetComponent<UnitMoveCommon>();
    }

    void Update()
    {
        float locY = transform.localPosition.y;
        // isDrop remembers that a marker exists, so the else branch destroys it only once after
        // the unit leaves the zone.
        if (locY >= 6.3f && !mUnitControl.IsBeCatch)
        {
            isDrop = true;
            GetTypeFlash(transform);
        }
        else
        {
            if (isDrop)
            {
                isDrop = false;
                Destroy(mPrefab);
            }
        }
    }

    public void GetTypeFlash(Transform positon)
    {
        // One-time setup for a new marker. The prefab must be loaded before SpecialTypeSoution,
        // because SpecialTypeSoution reads the prefab child's sprite size.
        if (mPrefab == null)
        {
            SetPrefab();
            SpecialTypeSoution();
            mUpdateAlpha = true;
            mChangeAlphaDelta = 0;
            Color color = mSpriteRender.color;
            color.a = mCurrentAlpha;
            mSpriteRender.color = color;
        }
        if (isChangeRotation)
        {
            SetRotation();
        }
        if (isChangeScale)
        {
            SetScale(mScaleV);
        }
        if (mChangeColor)
        {
            SetColor();
        }
        // Only the unit's x is followed. y is pinned to mHeight, and z is 0 in the shared parent
        // space.
        mPrefab.transform.localPosition = new Vector3(positon.localPosition.x, mHeight, 0);
        updateAlpha();
    }

    void SpecialTypeSoution()
    {
        // Top edge of the orthographic view in world y. This is the half height plus the camera's
        // y.
        mConstHeight = Camera.main.orthographicSize + Camera.main.transform.position.y;
        // The marker hangs just inside the top edge. For example, with orthographicSize 5, camera
        // y 0 and a sprite 1 unit tall, the height is 5 - 0.5 - 0.2 = 4.3. A MissileBoom is
        // lowered by another 0.2, to 4.1.
        mHeight = mConstHeight - mPrefab.transform.GetChild(0).GetComponent<SpriteRenderer>().size.y / 2 - 0.2f;
        switch (mCurType)
        {
            case DropType.Knuckles:
            case DropType.GungunBoom:
            case DropType.GungunBoomOpen:
            case DropType.Excavator:
            case DropType.GungunProps:
            case DropType.GungunPropsOpen:
                isChangeRotation = true;
                break;
            case DropType.Character:
                mChangeColor = true;
                isChangeRotation = true;
                break;
            case DropType.MissileBoom:
                mHeight -= 0.2f;
                break;
            case DropType.NumberBoom:
                // Both branches copy the unit's scale. A NumberBoom with scale x 1.5 or 0.8 gets a
                // marker of the same scale, while one with x of 2 or more keeps the prefab's own
                // scale.
                if (transform.localScale.x < 2 && transform.localScale.x > 1)
                {
                    isChangeScale = true;
                    mScaleV = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                }
                else if(transform.localScale.x <= 1)
                {
                    isChangeScale = true;
                    mScaleV = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                }
                break;
        }
    }

    void SetScale(Vector3 sv)
    {
        mPrefab.transform.localScale = sv;
    }

    void SetRotation()
    {
        //角色转动设置
        UnitControl unitControl = transform.GetComponent<UnitControl>();
        // Players flip by CharacterDicteration, with true giving yaw 0 and false giving 180. Props
        // map Left to 180 and Right to 0, and any other direction leaves the rotation as it was.
        if(unitControl.itemType == ItemType.Player)    //玩家
        {
            bool direction = transform.GetComponent<UnitMoveCharacter>().CharacterDicteration;
            if (direction)    //true 朝左
            {
                mPrefab.transform.GetChild(0).transform.localEulerAngles = new Vector3(0, 0f, 0);
            }
            else {
                mPrefab.transform.GetChild(0).transform.localEulerAngles = new Vector3(0, 180f, 0);
            }
        }
        else  //道具
        {
            Direction direction = transform.GetComponent<PropsBase>().getDirection();
            if (direction == Direction.Left)
            {
                mPrefab.transform.GetChild(0).transform.localEulerAngles = new Vector3(0, 180f, 0);
            }
            else if (direction == Direction.Right)
            {
                mPrefab.transform.GetChild(0).transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }

    void SetColor()
    {
        if (mCurType == DropType.Character)
        {
            int mHueValue = transform.GetComponent<CharacterBase>().HueValue;
            // The character's HueValue is mapped through ColorGenerator and pushed into the marker
            // child's material. Reading renderer.material gives this renderer its own material
            // copy.
            Renderer renderer = mPrefab.transform.GetChild(0).GetComponent<Renderer>();
            ColorGenerator.CustomColor customColor = Singleton<ColorGenerator>.Instance.getColor(mHueValue);
            renderer.material.SetInt("_Hue", customColor.hue);
            renderer.material.SetFloat("_Saturation", customColor.staturation);
            renderer.material.SetFloat("_Value", customColor.value);
        }
    }

    void SetPrefab()
    {
        string mPath = "UI/Prefab/Flash/" + mCurType.ToString();
        mPrefab = GameObject.Instantiate(Resources.Load<GameObject>(mPath));
        // worldPositionStays false, together with sharing the unit's parent, puts the marker's
        // localPosition in the same space as the unit's. This is what lets x be copied directly.
        mPrefab.transform.SetParent(transform.parent, false);
        mSpriteRender = mPrefab.transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    void updateAlpha()
    {
        if (!mUpdateAlpha)
            return;
        mChangeAlphaDelta += Time.deltaTime;
        // Accumulates frame time and toggles every 0.05 s, so the marker blinks about ten times a
        // second. Any overshoot past 0.05 is discarded when the timer resets.
        if (mChangeAlphaDelta - 0.05f >= 0)
        {
            mChangeAlphaDelta = 0f;
            mCurrentAlpha = mCurrentAlpha == 0 ? 100 : 0;
            Color color = mSpriteRender.color;
            color.a = mCurrentAlpha;
            mSpriteRender.color = color;
        }
    }

    /// <summary>
    /// Stops an orphaned marker from staying on screen when the unit is disabled mid-drop.
    /// </summary>
    private void OnDisable()
    {
        Destroy(mPrefab);
    }
}
