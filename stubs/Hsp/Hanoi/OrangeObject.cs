// Stand-in for the Hanoi platform client's scene object (Hanoi.OrangeObject). The stand-in services
// answer at once, so it has nothing to run.
using UnityEngine;

namespace Hanoi
{
    public class OrangeObject : MonoBehaviour
    {
        public const string ORANGE_OBJECT_NAME = "OrangeObject";
    }
}
