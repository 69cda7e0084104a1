/*
 * Each frame, the up or down arrow adds torque about the wheel's local X axis, and the resulting
 * spin becomes a motion amount on a shader property of a separate renderer. Start must run first,
 * because Update uses the cached Rigidbody.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration = 0f;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raised to 100, which is the same value the motion amount divides by below.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

        // Negated and scaled: an X angular velocity of -20 rad/s gives 0.2. The clamp below keeps
        // the shader value within ±0.25, so any spin faster than 25 rad/s looks the same.
        float value = -m_Rigidbody.angularVelocity.x / 100f;

        // Renderer can be null if wheel has been destroyed
        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(value, -0.25f, 0.25f));
    }
}
