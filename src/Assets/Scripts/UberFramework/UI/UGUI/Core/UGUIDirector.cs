/*
 * Generic singleton base for director objects, adding no members.
 */
using UnityEngine;

public class UGUIDirector<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
}
