/*
 * Hands out slots from a fixed pool of four hue/saturation/value colours, each paired with a taken
 * flag. genertatorColor and getColor build the pool on first use, and reset rebuilds it with every
 * slot free. genertatorColor claims the first free slot and returns its index, or -1 once all four
 * are taken. getColor turns an index back into a colour, and collectColor or setUsedColor free or
 * claim a slot. collectColor and setUsedColor do not build the pool first, so before any other
 * call every index is out of range for them.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ColorGenerator : Singleton<ColorGenerator> {
    public class CustomColor
    {

        public int hue;
        public float staturation;
        public float value;
        public CustomColor(int h, float s, float v)
        {
            hue = h;
            staturation = s;
            value = v;
        }
        public override bool Equals(object other)
        {
            // Equality goes through the == operator below, so two separate instances with the same
            // three values are equal.
            return other is CustomColor && this == (CustomColor)other;
        }
        public override int GetHashCode()
        {
            // Hashing on hue alone is consistent with ==, because equal colours always share a
            // hue.
            return hue.GetHashCode();
        }
        public static bool operator ==(CustomColor x, CustomColor y)
        {
            return x.hue == y.hue && x.staturation * 100 == y.staturation * 100 && x.value*100== y.value*100;
        }
        public static  bool operator !=(CustomColor x, CustomColor y)
        {
            return !(x.hue== y.hue && x.staturation * 100 == y.staturation * 100 && x.value * 100 == y.value * 100);
        }


        public static CustomColor DefaultColor = new CustomColor(20,1.5f,1.74f);

    }
    private List<KeyValuePair<CustomColor, bool>> mColorPool = new List<KeyValuePair<CustomColor, bool>>();
    bool mInitiase;
    void init()
    {
        mColorPool.Add(new KeyValuePair<CustomColor, bool>(new CustomColor(0, 0.81f, 1.57f), false));
        mColorPool.Add(new KeyValuePair<CustomColor, bool>(new CustomColor(122, 0.92f, 1.39f), false));
        mColorPool.Add(new KeyValuePair<CustomColor, bool>(new CustomColor(197, 1.35f, 1.48f), false));
        mColorPool.Add(new KeyValuePair<CustomColor, bool>(new CustomColor(293, 0.9f, 1.51f), false));
        mInitiase = true;
    }
    public int genertatorColor()
    {
        if (!mInitiase)
        {
            init();
        }
        // Takes the first free slot in pool order. For example, with slots 0 and 1 taken, this
        // returns 2.
        int pos = mColorPool.FindIndex(c => c.Value == false);
        if (pos != -1)
        {
            // KeyValuePair is immutable, so the entry is replaced with a copy that has the flag
            // set.
            mColorPool[pos] = new KeyValuePair<CustomColor, bool>(mColorPool[pos].Key, true);
        }
        return pos;
    }
    public CustomColor getColor(int index)
    {
        if (!mInitiase)
        {
            init();
        }
        if (index >= 0 && index < mColorPool.Count)
        {
            return mColorPool[index].Key;
        }
        // Any out-of-range index, including the -1 from a full pool, falls back to DefaultColor.
        return CustomColor.DefaultColor;
    }
    public void collectColor(int index)
    {
        if (index >= 0 && index < mColorPool.Count)
        {
            mColorPool[index] = new KeyValuePair<CustomColor, bool>(mColorPool[index].Key, false);
        }
        Debug.Log("collectColor:" + index);
    }
    public void collectColor(CustomColor value)
    {
        // Matches by the == operator on hue, saturation and value, not by reference.
        int pos = mColorPool.FindIndex(c => c.Key ==value);
        if (pos != -1)
        {
            mColorPool[pos] = new KeyValuePair<CustomColor, bool>(value, false);
        }
        Debug.Log("collectColor:" + pos);
    }
    public  void setUsedColor(int index)
    {
        if (index >= 0 && index < mColorPool.Count)
        {
            mColorPool[index] = new KeyValuePair<CustomColor, bool>(mColorPool[index].Key, true);
        }
        else {
            Singleton<LogManager>.Instance.log("colorGenerator::setUsedColor index=" + index + " 超出下标范围！");
        }
    }
    public void reset() {
        Debug.Log("ColorGenerator reset");
        mColorPool.Clear();
        init();
    }
}
