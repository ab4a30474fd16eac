/*
 * Forwards catch and throw handling unchanged to UnitMoveCommon for the mushroom item.
 */
namespace FenteDor.Unit.Boom
{
    public class UnitMushRoom : UnitMoveCommon
    {
        public override void SetCatchChange(bool beCatch)
        {
            base.SetCatchChange(beCatch);
        }

        public override void BeThrow(bool right)
        {
            base.BeThrow(right);
        }
    }
}
