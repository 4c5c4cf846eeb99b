/*
 * When this UI element is selected, fires a UnityEvent and then moves the selection on to another
 * object one frame later.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SelectedMover : MonoBehaviour , ISelectHandler, IDeselectHandler
{
    [SerializeField]
    GameObject to;
    [SerializeField]
    UnityEvent call;

    GameObject togo = null;

	// Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
    void Update()
    {
        if (togo != null)
        {
            // The switch happens here and not inside OnSelect because EventSystem refuses a
            // SetSelectedGameObject call made while a selection is still being processed.
            EventSystem.current.SetSelectedGameObject(togo);
            togo = null;
        }
    }
    public void OnDeselect(BaseEventData eventData)
    {

    }

    public void OnSelect(BaseEventData eventData)
    {
        call.Invoke();
        // If to is null, togo stays null and the selection remains here.
        togo = to;
    }
}
