/*
 * Declares a component with no fields and no behaviour.
 */
using UnityEngine;
public class ShowRayDetent : MonoBehaviour
{
    public ShowRayDetent()
    {
    }
}
