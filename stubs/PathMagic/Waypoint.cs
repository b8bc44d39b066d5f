// Stand-in for Jacovone's PathMagic Waypoint: one point of a path, in the path object's local
// space.
using System;
using UnityEngine;

namespace Jacovone
{
    [Serializable]
    public class Waypoint
    {
        public Vector3 position;
    }
}
