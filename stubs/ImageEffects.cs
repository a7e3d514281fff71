// Stand-ins for the outside image-effect scripts that the camera holds. The renderer is not rebuilt:
// each is an empty behaviour, and only its enabled flag is read and written.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}

public class CameraMotionBlur : MonoBehaviour
{
}

public class TiltShift : MonoBehaviour
{
}

public class Crease : MonoBehaviour
{
}

public class AntialiasingAsPostEffect : MonoBehaviour
{
}

public class Bloom : MonoBehaviour
{
}
