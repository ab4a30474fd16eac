/*
 * Forwards the throw-finish animation event as a broadcast carrying the instance id of the parent
 * CharacterBase's GameObject, which is looked up once in Start.
 */
using FenteDor.Unit.Boom;
using UnityEngine;
using FenteDor.Unit.Character;

public class CharacterAnimEvent : MonoBehaviour
{
    int mID;
    CharacterBase mcharBase;
    public CharacterAnimEvent() { }

    public void Start()
    {
        mcharBase = this.GetComponentInParent<CharacterBase>();
        mID = mcharBase.gameObject.GetInstanceID();
    }

    public void AnimEventThrowFinish()
    {
        EventCenter.Broadcast<int>(EGameEvent.Character_AnimThrowFinish, mID);
    }

}
