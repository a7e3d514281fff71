using UnityEngine;
using System;


[System.Serializable]
[RequireComponent(typeof(CharacterMotor))]
[AddComponentMenu("Character/FPS Input Controller")]
public class FPSInputController : MonoBehaviour
{
    private CharacterMotor motor;
    private MainGUI mainGUI;
	
	public virtual void Awake () {
motor = (CharacterMotor) GetComponent(typeof(CharacterMotor));
}
	
	public virtual void Start () {
// MainGUI must sit on the main camera, because Update reads it without a null check.
mainGUI = (MainGUI) Camera.main.gameObject.GetComponent("MainGUI");
}
	
	// Update is called once per frame
	public virtual void Update () {
		// Get the input vector from keyboard or analog stick
		Vector3 directionVector = new Vector3(0, 0, 0);
if (!MainGUI.IsPauseEnabled && !mainGUI.IsItEndedMP)
{
    // Each entry must be a KeyCode name or Enum.Parse throws; it is parsed again every frame.
    if (Input.GetKey(((KeyCode) Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[0]))))
    {
        directionVector = new Vector3(directionVector.x, directionVector.y, 1);
    }

    // Checked after forward, so holding both keys moves backward; likewise right wins over left.
    if (Input.GetKey(((KeyCode) Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[1]))))
    {
        directionVector = new Vector3(directionVector.x, directionVector.y, -1);
    }

    if (Input.GetKey(((KeyCode) Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[2]))))
    {
        directionVector = new Vector3(-1, directionVector.y, directionVector.z);
    }

    if (Input.GetKey(((KeyCode) Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[3]))))
    {
        directionVector = new Vector3(1, directionVector.y, directionVector.z);
    }
}
		
		// A diagonal such as (1,0,1) has length 1.414, which is clamped to 1, so diagonal movement
		// is no faster than straight.
		if (directionVector != Vector3.zero) {
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			var directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}
		
		// Apply the direction to the CharacterMotor
		motor.inputMoveDirection = transform.rotation * directionVector;
		
// The else pairs with the inner if, so the jump key is read only when no scroll jump fired; once a
// multiplayer match has ended, inputJump keeps its last value.
if (!mainGUI.IsItEndedMP) if (Input.GetAxisRaw("Mouse ScrollWheel") != 0 && mainGUI.JumpScroll) motor.inputJump = true;
else{
 if (Input.GetKey(((KeyCode) Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[5])))){
 motor.inputJump = true;
 }
 else{
 motor.inputJump = false;
 }
}

}

}
