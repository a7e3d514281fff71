/*
 * Unity components for a timed first-person run. AdditionalPlayerInput runs a timer and a speed
 * readout, counts deaths, and writes these each frame into a GUI component found on the main
 * camera by late-bound property sets. It resets the player to the spawn pose cached in Start, so
 * Start must run before ResetPlayer or Update. It also widens the field of view while the run key
 * is held. DeathBox and EndDoorSPMP are trigger volumes that call ResetPlayer; the door also
 * reports the level end to the camera object, through a buffered RPC when networked.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
[Serializable]
public class AdditionalPlayerInput : MonoBehaviour
{
    /// <summary>
    /// Base field of view, read from the main camera in Start. It is static, so every instance
    /// shares it and the last Start to run sets it.
    /// </summary>
    [NonSerialized]
    public static object actualfov;
    [NonSerialized]
    public object transformfov;
    public float walkSpeed;
    public float runSpeed;
    [NonSerialized]
    public int horizontalSpeed;
    private CharacterMotor chMotor;
    private CharacterController chController;
    private object mainGUI;
    private object MainCameraMouseLook;
    private float startTime;
    [NonSerialized]
    public string textTime;
    [NonSerialized]
    public float guiTime;
    [NonSerialized]
    public int numDeaths;
    private object defPos;
    private object defRot;
    private object defCameraRot;
    /// <summary>
    /// Before the reading first exceeds 1000 this just follows the current reading; after that it
    /// only drops, for readings under 1000.
    /// </summary>
    private int lowestSpeed;
    private bool passedThousand;
    [NonSerialized]
    public float changeIncrement;
    /// <summary>
    /// While true the timer does not advance; it is cleared by the first qualifying key press in
    /// Update and set again by every reset.
    /// </summary>
    private bool LockedStart;
    public AdditionalPlayerInput()
    {
        this.walkSpeed = 20f;
        this.runSpeed = 25f;
        this.changeIncrement = 0.5f;
        this.LockedStart = true;
    }
    public virtual void Start()
    {
        this.chMotor = (CharacterMotor)this.GetComponent(typeof(CharacterMotor));
        this.chController = (CharacterController)this.GetComponent(typeof(CharacterController));
        this.mainGUI = Camera.main.GetComponent("MainGUI");
        this.MainCameraMouseLook = Camera.main.GetComponent("MouseLook");
        this.defPos = this.transform.position;
        this.defRot = this.transform.localRotation;
        this.defCameraRot = Camera.main.transform.localRotation;
        AdditionalPlayerInput.actualfov = Camera.main.fieldOfView;
    }
    /// <summary>
    /// With OnlyPosition true, only the pose, camera pitch and velocity are reset and the timer and
    /// death count are kept; with false it also counts a death, zeroes the timer and restarts speed
    /// tracking.
    /// </summary>
    public virtual void ResetPlayer(bool OnlyPosition)
    {
        this.transform.position = ((Vector3)this.defPos);
        this.transform.localRotation = ((Quaternion)this.defRot);
        RuntimeServices.SetProperty(this.MainCameraMouseLook, "rotationY", 0);
        this.chMotor.movement.velocity = Vector3.zero;
        if (!OnlyPosition)
        {
            this.passedThousand = false;
            this.lowestSpeed = 0;
            this.numDeaths++;
            RuntimeServices.SetProperty(this.mainGUI, "DeathText", this.numDeaths);
            this.guiTime = 0f;
        }
        this.LockedStart = true;
    }
    public virtual void Update()
    {
        if (!this.LockedStart)
        {
            this.guiTime += Time.deltaTime;
        }
        // For example, guiTime 75.25 gives 1 minute, 15 seconds and 250 ms, formatted as
        // "01:15:250".
        int minutes = (int)(this.guiTime / 60f);
        int seconds = (int)(this.guiTime % 60f);
        int milliseconds = (int)(this.guiTime * 1000f % 1000f);
        this.textTime = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
        this.horizontalSpeed = (int)new Vector3(this.chController.velocity.x, 0, this.chController.velocity.z).magnitude;
        // The truncated speed is scaled by 60, so the reading moves in steps of 60; a speed of 17
        // gives 1020, which is enough to set passedThousand.
        int speedReading = this.horizontalSpeed * 10 * 6;
        if (speedReading < 1000 && !this.passedThousand)
        {
            this.lowestSpeed = speedReading;
        }
        // A reading of exactly 1000 matches none of these three branches and leaves the tracking
        // unchanged.
        if (speedReading > 1000)
        {
            this.passedThousand = true;
        }
        if (speedReading < 1000 && this.passedThousand && speedReading < this.lowestSpeed)
        {
            this.lowestSpeed = speedReading;
        }
        RuntimeServices.SetProperty(this.mainGUI, "RawTime", this.guiTime);
        RuntimeServices.SetProperty(this.mainGUI, "TimeText", this.textTime);
        RuntimeServices.SetProperty(this.mainGUI, "HorizontalSpeed", speedReading);
        RuntimeServices.SetProperty(this.mainGUI, "MinSpeed", this.lowestSpeed.ToString("000"));
        // The run starts on any key while locked, only if the game is not paused or ended, none of
        // the keys named in LockInputArray slots 6 to 8 is held, and the left mouse button is up.
        // Key names are parsed into KeyCode on every frame.
        if (Input.anyKey && this.LockedStart && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.mainGUI, "IsPauseEnabled")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.mainGUI, "IsItEndedMP")) && !RuntimeServices.ToBool(UnityRuntimeServices.Invoke(typeof(Input), "GetKey", new object[]
        {
            Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[6])
        }, typeof(MonoBehaviour))) && !RuntimeServices.ToBool(UnityRuntimeServices.Invoke(typeof(Input), "GetKey", new object[]
        {
            Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[7])
        }, typeof(MonoBehaviour))) && !RuntimeServices.ToBool(UnityRuntimeServices.Invoke(typeof(Input), "GetKey", new object[]
        {
            Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[8])
        }, typeof(MonoBehaviour))) && !Input.GetMouseButton(0))
        {
            this.LockedStart = false;
            MonoBehaviour.print("Hey! Look like [PLAYERNAME] is ready! Let's start~~");
        }
        // Pressing the slot 6 key after the start, while not paused, does a full reset, which
        // counts as a death.
        if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(typeof(Input), "GetKeyDown", new object[]
        {
            Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[6])
        }, typeof(MonoBehaviour))) && !this.LockedStart && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.mainGUI, "IsPauseEnabled"), false))
        {
            this.ResetPlayer(false);
        }
    }
    public virtual void FixedUpdate()
    {
        // Holding the slot 4 key (not paused or ended) sets the run speed and raises the field of
        // view by changeIncrement per fixed step up to actualfov plus 10; otherwise it drops back
        // by the same step. With base 60 and step 0.5, it reaches 70 after 20 steps.
        float speed = this.walkSpeed;
        this.transformfov = RuntimeServices.InvokeBinaryOperator("op_Addition", AdditionalPlayerInput.actualfov, 10);
        if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(typeof(Input), "GetKey", new object[]
        {
            Enum.Parse(typeof(KeyCode), MainGUI.LockInputArray[4])
        }, typeof(MonoBehaviour))) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.mainGUI, "IsPauseEnabled")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.mainGUI, "IsItEndedMP")))
        {
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", Camera.main.fieldOfView, this.transformfov)))
            {
                Camera.main.fieldOfView = Camera.main.fieldOfView + this.changeIncrement;
            }
            speed = this.runSpeed;
        }
        else
        {
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Camera.main.fieldOfView, AdditionalPlayerInput.actualfov)))
            {
                Camera.main.fieldOfView = Camera.main.fieldOfView - this.changeIncrement;
            }
        }
        this.chMotor.movement.maxForwardSpeed = speed;
    }
    public virtual void Main()
    {
    }
}
[Serializable]
public class AudioManagerScript : MonoBehaviour
{
    public AudioManagerScript()
    {
    }
    public virtual void Update()
    {
        // The volume is reread every frame; GetFloat returns 0 when "MainVolume" was never saved,
        // which mutes the source.
        this.audio.volume = PlayerPrefs.GetFloat("MainVolume");
    }
    public virtual void Main()
    {
    }
}
[Serializable]
[RequireComponent(typeof(Camera))]
public class CameraInvert : MonoBehaviour
{
    public CameraInvert()
    {
    }
    public virtual void OnPreCull()
    {
        // The matrices are reset first so the mirror is applied once per frame instead of
        // compounding.
        this.camera.ResetWorldToCameraMatrix();
        this.camera.ResetProjectionMatrix();
        // Scaling X by -1 mirrors the image left to right.
        this.camera.projectionMatrix = this.camera.projectionMatrix * Matrix4x4.Scale(new Vector3(-1f, 1f, 1f));
    }
    public virtual void OnPreRender()
    {
        // The mirror reverses triangle winding, so backface handling is flipped for this camera's
        // rendering and restored in OnPostRender.
        GL.SetRevertBackfacing(true);
    }
    public virtual void OnPostRender()
    {
        GL.SetRevertBackfacing(false);
    }
    public virtual void Main()
    {
    }
}
/// <summary>
/// Plain serializable settings with defaults set in the constructor; this class has no behaviour of
/// its own.
/// </summary>
[Serializable]
public class CharacterMotorSliding
{
    public bool enabled;
    public float slidingSpeed;
    public float sidewaysControl;
    public float speedControl;
    public CharacterMotorSliding()
    {
        this.enabled = true;
        this.slidingSpeed = 15f;
        this.sidewaysControl = 1f;
        this.speedControl = 0.4f;
    }
}
[Serializable]
public class DeathBox : MonoBehaviour
{
    public DeathBox()
    {
    }
    public virtual void OnTriggerEnter(Collider other)
    {
        // Any collider tagged Player gets a full reset; that object must carry an
        // AdditionalPlayerInput, or the cast result is null.
        if (other.gameObject.tag == "Player")
        {
            ((AdditionalPlayerInput)other.gameObject.GetComponent(typeof(AdditionalPlayerInput))).ResetPlayer(false);
        }
    }
    public virtual void Main()
    {
    }
}
[Serializable]
public class EndDoorSPMP : MonoBehaviour
{
    public EndDoorSPMP()
    {
    }
    /// <summary>
    /// Runs on every peer that receives the RPC and passes the winner's nickname to the camera
    /// object's OnMPLevelEnded.
    /// </summary>
    [RPC]
    public virtual void TellEveryoneIWon(string nickname)
    {
        Camera.main.gameObject.SendMessage("OnMPLevelEnded", nickname);
    }
    public virtual void OnTriggerEnter(Collider other)
    {
        // Offline, the single-player end fires for any collider that enters, but only a
        // Player-tagged one has its position reset.
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            Camera.main.gameObject.SendMessage("OnSPLevelEnded");
            if (other.gameObject.tag == "Player")
            {
                ((AdditionalPlayerInput)other.gameObject.GetComponent(typeof(AdditionalPlayerInput))).ResetPlayer(true);
            }
        }
        else
        {
            // Online, only the peer that owns the entering object announces the win. AllBuffered
            // sends it to all peers, including ones that join later.
            if (other.networkView.isMine)
            {
                this.networkView.RPC("TellEveryoneIWon", RPCMode.AllBuffered, new object[]
                {
                    PlayerPrefs.GetString("Nickname")
                });
                ((AdditionalPlayerInput)other.gameObject.GetComponent(typeof(AdditionalPlayerInput))).ResetPlayer(true);
            }
        }
    }
    public virtual void Main()
    {
    }
}
