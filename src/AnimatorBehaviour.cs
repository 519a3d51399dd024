/*
 * An empty MonoBehaviour with no members of its own.
 */
using UnityEngine;

public class AnimatorBehaviour : MonoBehaviour {
}
