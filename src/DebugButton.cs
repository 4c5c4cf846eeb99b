/*
 * Debug buttons that move the root node flow: to the next node, to the next node with a forced
 * battle result, or to a jump target given by an argument or by the id field.
 */
using RootManagers;
using UnityEngine;

public class DebugButton : MonoBehaviour
{
    public string title = string.Empty;
    public bool numeric = true;
    public string id = string.Empty;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnNext()
    {
        RootManager.GoRootNode("next");
    }

    /// <summary>
    /// Sets the battle result read by the node events to a win before advancing.
    /// </summary>
    public void OnNextWin()
    {
        defaultNodeEventClass.EventBattleRes = true;
        RootManager.GoRootNode("next");
    }

    public void OnNextLose()
    {
        defaultNodeEventClass.EventBattleRes = false;
        RootManager.GoRootNode("next");
    }

    public void OnJump()
    {
        RootManager.GoRootNode("jump");
    }

    public void OnJump(int n)
    {
        RootManager.GoRootNode(n);
    }

    /// <summary>
    /// With numeric set, id must parse as an integer or int.Parse throws; otherwise id is passed as
    /// a string node key.
    /// </summary>
    public void OnJumpID()
    {
        if (numeric)
            RootManager.GoRootNode(int.Parse(id));
        else
            RootManager.GoRootNode(id);
    }
}
