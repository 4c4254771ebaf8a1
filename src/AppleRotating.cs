using UnityEngine;

public class AppleRotating : MonoBehaviour
{
    public float amplitude = 0.3f;
    public float frequency = 2f;

    private float initial_x;
    private float initial_y;
    private Quaternion tempRot;

    // Start is called before the first frame update
    void Start()
    {
        initial_x = transform.rotation.x;
        initial_y = transform.rotation.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Obj Rotation
        transform.Rotate(0, 360 * Time.deltaTime, 0);

        // Obj Oscillation on X axis
        tempRot = transform.localRotation;
        // Writes the raw quaternion x, not an angle, so amplitude is in quaternion units and the
        // rotation is not renormalised.
        tempRot.x = Mathf.Sin(Time.fixedTime * Mathf.PI * frequency) * amplitude + initial_x;
        transform.localRotation = tempRot;
    }
}
