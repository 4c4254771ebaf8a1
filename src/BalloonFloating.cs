using UnityEngine;

public class BalloonFloating : MonoBehaviour
{
    public float amplitude = 0.3f;
    public float frequency = 0.5f;

    private Vector3 tempPos = new Vector3();

    // Update is called once per frame
    void Update()
    {
        tempPos = transform.parent.position;
        tempPos.x = transform.position.x;
        // The parent's y plus a sine of period 2/frequency seconds, x taken from this object's own
        // position.
        tempPos.y += Mathf.Sin(Time.fixedTime * Mathf.PI * frequency) * amplitude + 0.35f;  // 0.35f = exact distance from the 3D BalloonText model pivot to the 3D balloon bottom
        transform.position = tempPos;
    }
}
