/*
 * Empty MonoBehaviour base, generic over a RecycledPrefab type.
 */
using UnityEngine;

public class ObjectBaseEventTrigger<T> : MonoBehaviour where T : RecycledPrefab
{
}
