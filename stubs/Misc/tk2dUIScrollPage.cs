// Stand-in for tk2dUIScrollPage (2D Toolkit UI scroll page).
using UnityEngine;

public class tk2dUIScrollPage : MonoBehaviour
{
}
