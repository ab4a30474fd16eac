/*
 * Empty MonoBehaviour with no fields or callbacks.
 */
using UnityEngine;

public class Test_Langue : MonoBehaviour {
	
}
