// Stand-in for Jacovone's PathMagicAnimator: a component the scripts only look for next to a
// path; it adds nothing here.
using UnityEngine;

namespace Jacovone
{
    public class PathMagicAnimator : MonoBehaviour
    {
    }
}
