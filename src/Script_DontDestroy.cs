/*
 * Keeps the GameObject carrying it alive when a new scene loads.
 */
using UnityEngine;

public class Script_DontDestroy : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad (gameObject);
    }
}
