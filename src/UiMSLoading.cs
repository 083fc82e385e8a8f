using UnityEngine;

/// <summary>
/// Displays a loading indicator used during registration
/// </summary>
public class UiMSLoading : UiInterface
{
}
