/*
 * Prop with no behaviour of its own beyond PropsBase's prewarm and push handling.
 */
using UnityEngine;
using FenteDor.Unit.Boom;

namespace FenteDor.Unit.Props
{
    public class PropsBigLight : PropsBase
    {
    }

}
