using System;
using UnityEngine;

/// <summary>
/// binaryLoad.
/// </summary>
[Obsolete ("binaryLoad->BinaryLoad")]
public class binaryLoad : BinaryLoad
{
}
