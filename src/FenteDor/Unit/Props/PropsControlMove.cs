/*
 * Movement component that, when thrown, runs the base throw and then tells the PropsControl on the
 * same object.
 */
using FenteDor.Unit.Props;
using UnityEngine;



namespace FenteDor.Unit.Props
{
    public class PropsControlMove : UnitMoveCommon
    {
        PropsControl mPropsControl;
        
        protected override void Awake()
        {
            base.Awake();
            mPropsControl = transform.GetComponent<PropsControl>();
        }

        public override void BeThrow(bool right)
        {
            base.BeThrow(right);
            mPropsControl.BeThrow();
        }
    }
}
