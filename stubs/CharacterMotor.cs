// Stand-in for the outside script CharacterMotor: each physics tick it sets the horizontal velocity
// from inputMoveDirection at movement.maxForwardSpeed, applies gravity, jumps from the floor while
// inputJump is held, moves the CharacterController and keeps the result in movement.velocity.
using System;
using UnityEngine;

[Serializable]
public class CharacterMotorMovement
{
    public float maxForwardSpeed = 10f;
    public float gravity = 20f;
    [NonSerialized]
    public Vector3 velocity;
}

[Serializable]
public class CharacterMotor : MonoBehaviour
{
    [NonSerialized]
    public Vector3 inputMoveDirection = Vector3.zero;
    [NonSerialized]
    public bool inputJump;
    public float jumpSpeed = 8f;
    public CharacterMotorMovement movement = new CharacterMotorMovement();

    public virtual void FixedUpdate()
    {
        CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
        Vector3 velocity = inputMoveDirection * movement.maxForwardSpeed;
        velocity.y = controller.isGrounded ? (inputJump ? jumpSpeed : 0f) : movement.velocity.y - movement.gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
        movement.velocity = controller.velocity;
    }
}
