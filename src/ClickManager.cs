using UnityEngine;

/// <summary>
/// Sits on the object tagged "GameManager". Mülleimer looks it up; nothing calls a member of it yet.
/// </summary>
public class ClickManager : MonoBehaviour
{
}
