using System;
using UnityEngine.Events;

/// <summary>
/// The answer of a dialog box: true for yes/ok, false for no.
/// </summary>
[Serializable]
public class UnityEventDialog : UnityEvent<bool>
{
}
