/*
 * Mouse look: vertical movement pitches this camera, clamped to plus or minus 90 degrees, and
 * horizontal movement turns playerBody about its up axis.
 */
using UnityEngine;

public class camLook : MonoBehaviour
{   
    public float mouseSensitivity = 100f; 
    public Transform playerBody;
    private float xRotation = 0f;
    public Vector3 offset;
    // Start is called before the first frame update
    void Start()
    {
        offset = playerBody.position - transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        // Subtracting makes moving the mouse up give a negative pitch, which tilts the view up.
        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        
        if(mouseX!= 0){
            playerBody.Rotate(Vector3.up * mouseX);
        }
    }
}
