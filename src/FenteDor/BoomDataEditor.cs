/*
 * Empty MonoBehaviour; its Start and Update methods do nothing.
 */
using System.Security.Policy;
using UnityEngine;



namespace FenteDor
{
    public class BoomDataEditor : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
