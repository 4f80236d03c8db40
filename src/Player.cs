/*
 * First-person controller: movement keys drive a CharacterController relative to facing, mouse X
 * turns the body, mouse Y tilts the camera, and Escape quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public float speed = 10f;
    private float gravity = -50f;
    public float mouseSensitivity = 10f;

    private CharacterController cc;
    private float ySpeed;

    public Transform fpsCamera;
    private float pitch;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        cc = GetComponent<CharacterController>();

        // Set once from the first frame's deltaTime, so it acts as a constant downward speed
        // rather than accumulating gravity.
        ySpeed = gravity * Time.deltaTime * 10;
    }

    private void Update()
    {
        //player movements
        float x = Input.GetAxis("Horizontal") * speed;
        float z = Input.GetAxis("Vertical") * speed;

        Vector3 move = new Vector3(x, 0, z);
        // Stops diagonal input from outrunning straight input: (10, 0, 10) has a length of about
        // 14.1 and is cut to 10.
        move = Vector3.ClampMagnitude(move, speed);

        // Turns local input into world space so that forward follows the player's rotation.
        move = transform.TransformVector(move);

        cc.Move((move + new Vector3(0, ySpeed, 0)) * Time.deltaTime);

        //player rotations
        float rotationY = Input.GetAxis("Mouse X") * mouseSensitivity;

        transform.Rotate(0, rotationY, 0);

        pitch -= Input.GetAxis("Mouse Y") * mouseSensitivity;
        // Limits pitch to ±55 degrees so the camera cannot flip over.
        pitch = Mathf.Clamp(pitch, -55f, 55f);

        fpsCamera.localRotation = Quaternion.Euler(pitch, 0, 0);

        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
