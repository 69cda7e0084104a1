using UnityEngine;

/// <summary>
/// Marks the free spin and super spin backdrops.
/// </summary>
public class EnvSuperSpin : MonoBehaviour
{
}
