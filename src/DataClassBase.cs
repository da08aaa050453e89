using UnityEngine;

/// <summary>
/// Base of the data tables that are kept as assets, such as ClassList.
/// </summary>
public class DataClassBase : ScriptableObject
{
}
