/*
 * An empty component that adds nothing beyond what MonoBehaviour itself provides.
 */
using UnityEngine;

public class DebugText : MonoBehaviour
{
}
