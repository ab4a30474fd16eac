/*
 * An empty MonoBehaviour that can be attached to scene objects as a component.
 */
using UnityEngine;

public class NetTest : MonoBehaviour
{
}
