/*
 * The events EventCenter carries, by the part that raises them.
 */
public enum EGameEvent
{
    /// <summary>
    /// Members are numbered from 0 in order, so Boom_Clear is 0 and Boom_destroyClearCatchState is
    /// 3; adding a member in the middle shifts the number of every member after it.
    /// </summary>
    Boom_Clear,
    Boom_Create,
    Boom_Dangerous,
    Boom_destroyClearCatchState,

    Character_AnimChangeDeath,
    Character_AnimChangeDoubleJump,
    Character_AnimChangePick,
    Character_AnimChangeStunk,
    Character_AnimChangeStunkCancel,
    Character_AnimChangeThrow,
    Character_AnimThrowFinish,
    Character_AnimValueBeCatch,
    Character_AnimValueGround,
    Character_AnimValueHorizontal,
    Character_AnimValueStuck,
    Character_AnimValueVertical,
    Character_BuffStunnedAdd,
    Character_BuffStunnedRemove,
    Character_DeadVectory,

    /// <summary>
    /// Continuing that count, Pick_ClearOwnerChildStatus is 19 and Pick_Together is 22.
    /// </summary>
    Pick_ClearOwnerChildStatus,
    Pick_ClearOwnerStatus,
    Pick_Rob,
    Pick_Together,
}
