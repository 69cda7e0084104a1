using UnityEngine;
using SimpleFramework;
using UnityEngine.SceneManagement;
using SimpleFramework.App.Module;

/// <summary>
/// Holds no fields or methods.
/// </summary>
public class CaptureScreenshot : MonoBehaviour
{
}
