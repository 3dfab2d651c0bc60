using UnityEngine;

/// <summary>
/// Stavlja se na UI kontrole (HelpTest.AddScirptToGuiELements).
/// </summary>
public class ScrollBarDisableRotOfModel : MonoBehaviour
{
}
