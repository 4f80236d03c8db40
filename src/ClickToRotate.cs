/*
 * Spins this object about its Y axis while the mouse is held on it, with projector sounds on press
 * and release.
 */
using UnityEngine;

public class ClickToRotate : MonoBehaviour
{
    private Vector3 mouseReference;
    private Vector3 mouseOffset;
    private Vector3 rotation;
    private bool isRotating;
    public float sensitivity = 0.05f;

    public AudioSource projectorOn;
    public AudioSource projectorOff;

    void Start()
    {
        rotation = Vector3.zero;
    }

    void Update()
    {
        if (isRotating == true)
        {
            mouseOffset = Input.mousePosition - mouseReference;

            // Both mouse axes feed the Y turn; a frame moving 10 right and 10 up gives (10 + 10) *
            // 0.05 = 1 degree.
            rotation.y = (mouseOffset.x + mouseOffset.y) * sensitivity;
            transform.Rotate(rotation);

            // Moving the reference each frame makes the offset a per-frame delta, not the distance
            // from where the drag began.
            mouseReference = Input.mousePosition;
        }
    }

    void OnMouseDown()
    {
        isRotating = true;
        mouseReference = Input.mousePosition;
        projectorOn.Play();
    }

    void OnMouseUp()
    {
        isRotating = false;
        projectorOn.Stop();
        projectorOff.Play();
    }
}
