/*
 * Asset describing a prop. The prop scripts name it through an alias but read nothing from it yet.
 */
using UnityEngine;

namespace FenteDor.Level.ScriptableObjects
{
    public class PropsInfo : ScriptableObject
    {
    }
}
