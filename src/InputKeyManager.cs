/*
 * Declares InputKeyManager as a Singleton subclass with no members.
 */
using UnityEngine;
using FenteDor;

public class InputKeyManager : Singleton<InputKeyManager>
{
}
