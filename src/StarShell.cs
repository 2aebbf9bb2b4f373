/*
 * An empty component with no state or behaviour of its own.
 */
using UnityEngine;

public class StarShell : MonoBehaviour {
}
