using UnityEngine;
using Melnolix;

/// <summary>
/// Combo trigger.
/// </summary>
public class ComboTrigger : MonoBehaviour 
{
}
