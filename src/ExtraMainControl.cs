/*
 * Root of the extras menu. On start it turns on the Toggle of each page toggle whose switch flag
 * is off. Its button handlers queue a scene load, or a return to title, to run when the current
 * modal is restored; returning to title also clears the scene recollection flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using AvgSystem;
using CoreSystem;
using RootManagers;

public class ExtraMainControl : ComponentsBase
{
    [SerializeField]
    bool[] _switch;

    [SerializeField]
    [SetComponent("Pages/Toggle{0}",5)]
    GameObject[] _toggle;

    void Start()
    {
        List<GameObject> run = new List<GameObject>();
        for (int i = 0; i < _switch.Length; i++)
        {
            if (_switch[i])
            {
                run.Add(_toggle[i].gameObject);
            }
            else
            {
                // _switch must not be longer than _toggle, which holds five entries.
                _toggle[i].GetComponent<Toggle>().isOn=true;
            }
        }
        run.Add(_toggle[4].gameObject);

    }

    // Update is called once per frame
    void Update()
    {

    }

    static Action pageAction;
    public void SetPages(string s)
    {
        CoreModalControl.Instance.restorModalEvent(()=> {
            SceneManager.LoadScene(s);
        });

    }

    public void OnReturnTitle(coreButtonEventData ev)
    {
        AvgDataControl.sceneRecollectionMode = false;
        CoreModalControl.Instance.restorModalEvent(() => {
            RootManager.OnReturnTitle();
        });
    }
}
