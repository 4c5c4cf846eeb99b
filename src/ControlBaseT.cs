/*
 * Extends ControlBase with a serialized view reference of type T, exposed read-only through
 * ViewBase.
 */
using UnityEngine;

public abstract class ControlBaseT<T> : ControlBase
{
    [SerializeField, SetComponent("this")]
    protected T m_ViewBase;

    public T ViewBase
    {
        get
        {
            return m_ViewBase;
        }
    }
}
