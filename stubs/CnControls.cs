// Stand-in for the on-screen controls plug-in (CnControls): DpadAxis is the d-pad button component
// the game keeps a reference to; it does nothing here.
using UnityEngine;

namespace CnControls
{
    public class DpadAxis : MonoBehaviour
    {
    }
}
