using System;
using UnityEngine;

/// <summary>
/// Turns its object with the mouse: on the player horizontally, on the camera vertically, clamped,
/// with the angle kept in rotationY. Sensitivity is the saved SensX or SensY; nothing turns while
/// the mouse is paused.
/// </summary>
[Serializable]
public class MouseLook : MonoBehaviour
{
    public enum RotationAxes { MouseX, MouseY }
    public RotationAxes axes = RotationAxes.MouseX;
    public float minimumY = -60f;
    public float maximumY = 60f;
    [NonSerialized]
    public static bool IsMousePaused;
    [NonSerialized]
    public float rotationY;

    public virtual void Update()
    {
        if(IsMousePaused)
            return;

        if(axes == RotationAxes.MouseX)
        {
            transform.localRotation = transform.localRotation * Quaternion.Euler(0, Input.GetAxis("Mouse X") * PlayerPrefs.GetInt("SensX"), 0);
        }
        else
        {
            rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * PlayerPrefs.GetInt("SensY"), minimumY, maximumY);
            transform.localRotation = Quaternion.Euler(-rotationY, 0, 0);
        }
    }
}
