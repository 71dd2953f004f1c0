using UnityEngine;

/// <summary>
/// Base for scripts that act as buttons.
/// </summary>
public class ButtonActions : MonoBehaviour
{
}
