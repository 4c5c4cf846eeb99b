using RootManagers;
using UnityEngine;

public class DebugEventControl : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Hands the return to the title screen to RootManager.
    /// </summary>
    public void OnReturnTitle()
    {
        RootManager.OnReturnTitle();
    }
}
