/*
 * Empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using SimpleFramework;
using UnityEngine.SceneManagement;

public class CaptureScreenshot : MonoBehaviour
{
}
