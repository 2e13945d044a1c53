// Stand-in for the third-party AI car asset: its scripts, which the race scene puts on the AI cars.
// They do nothing here; the host moves the AI cars by typed commands.
using UnityEngine;

public class AIDriverController : MonoBehaviour
{
}

public class AIDriverMotor : MonoBehaviour
{
}

public class AIRespawnController : MonoBehaviour
{
}
