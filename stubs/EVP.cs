// Stand-in for the EVP vehicle physics package: the vehicle physics is not rebuilt, so the
// components are empty and only their enabled flag counts.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour { }

    public class VehicleAudio : MonoBehaviour { }
}
