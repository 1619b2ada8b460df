using UnityEngine;

/// <summary>
/// Base of the views that pair an on-screen button with its controller prompts
/// </summary>
public class UIInputView : MonoBehaviour
{
}
