/*
 * Serializable class with no fields; it holds no data.
 */
using System;

[Serializable]
public class SavedViewData
{
    public SavedViewData ()
    {
    }
}
