/*
 * Switches to windowed mode on Awake, then loads the Loading scene on Start.
 */
using Data;
using UnityEngine;

public class EmptySceneHandler : MonoBehaviour
{
    private void Awake()
    {
        Screen.fullScreen = false;
    }

    private void Start()
    {
        Application.LoadLevel("Loading");
    }
}
