using UnityEngine;

public class MouseCamera : MonoBehaviour
{
    private const string xAxis = "Mouse X"; //Strings in direct code generate garbage, storing and re-using them creates no garbage
    private const string yAxis = "Mouse Y";

    [Range(0.1f, 9f)][SerializeField] float sensitivity = 2f; //mouse sensitivity
    [Tooltip("Limits vertical camera rotation. Prevents the flipping that happens when rotation goes above 90.")]
    [Range(0f, 90f)][SerializeField] float yRotationLimit = 88f; //Limits vertical camera rotation. Prevents the flipping that happens when rotation goes above 90.

    Vector2 rotation = Vector2.zero;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked; // hide cursor on start
    }

    void Update()
    {
        rotation.x += Input.GetAxis(xAxis) * sensitivity;
        var xQuat = Quaternion.AngleAxis(rotation.x, Vector3.up);

        rotation.y += (-Input.GetAxis(yAxis) * sensitivity);
        rotation.y = Mathf.Clamp(rotation.y, -yRotationLimit, yRotationLimit);
        transform.localRotation = xQuat * Quaternion.Euler(rotation.y, 0f, 0f);
        transform.rotation *= Quaternion.Euler(0f, Input.GetAxis(xAxis) * sensitivity, 0f); 

    }
}
