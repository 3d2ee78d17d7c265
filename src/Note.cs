/*
 * Declares a component with no fields or methods, adding nothing beyond MonoBehaviour.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
}
