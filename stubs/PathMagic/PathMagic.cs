// Stand-in for Jacovone's PathMagic: a path of waypoints (straight segments between them, in this
// object's local space, so scaling the object stretches the path). Once played it moves Target
// along the path at an even speed, each Update, taking Duration / VelocityBias seconds, and stops
// at the last waypoint.
using UnityEngine;

namespace Jacovone
{
    public class PathMagic : MonoBehaviour
    {
        public Waypoint[] Waypoints = new Waypoint[0];

        /// <summary>The transform moved along the path; with none, the path plays and moves nothing.</summary>
        public Transform Target;

        /// <summary>Seconds the whole path takes at a VelocityBias of 1.</summary>
        public float Duration = 1f;

        /// <summary>Speed multiplier: 2 runs the path in half the Duration.</summary>
        public float VelocityBias = 1f;

        /// <summary>How far along the path, from 0 at the first waypoint to 1 at the last.</summary>
        float progress;
        bool playing;

        /// <summary>Length of each segment between successive waypoints, in the path's local units.</summary>
        public float[] samplesDistances
        {
            get
            {
                if (Waypoints == null || Waypoints.Length < 2)
                {
                    return new float[0];
                }
                float[] distances = new float[Waypoints.Length - 1];
                for (int i = 0; i < distances.Length; i++)
                {
                    distances[i] = Vector3.Distance(Waypoints[i].position, Waypoints[i + 1].position);
                }
                return distances;
            }
        }

        /// <summary>Length of the whole path, in the path's local units.</summary>
        public float TotalDistance
        {
            get
            {
                float total = 0f;
                foreach (float distance in samplesDistances)
                {
                    total += distance;
                }
                return total;
            }
        }

        /// <summary>
        /// Goes on from where the path stands (its start after Stop, or after it reached its end)
        /// and puts Target there at once.
        /// </summary>
        public void Play()
        {
            if (progress >= 1f)
            {
                progress = 0f;
            }
            playing = true;
            PlaceTarget();
        }

        /// <summary>Halts and rewinds to the start; Target stays where it is until the next Play.</summary>
        public void Stop()
        {
            playing = false;
            progress = 0f;
        }

        void Update()
        {
            if (!playing)
            {
                return;
            }
            if (Duration <= 0f)
            {
                progress = 1f;
            }
            else
            {
                progress += Time.deltaTime * VelocityBias / Duration;
            }
            if (progress >= 1f)
            {
                progress = 1f;
                playing = false;
            }
            PlaceTarget();
        }

        void PlaceTarget()
        {
            if (Target == null || Waypoints == null || Waypoints.Length == 0)
            {
                return;
            }
            Target.position = transform.TransformPoint(LocalPointAt(progress));
        }

        /// <summary>The local point a fraction of the path's length from the first waypoint.</summary>
        Vector3 LocalPointAt(float fraction)
        {
            float[] distances = samplesDistances;
            float remaining = Mathf.Clamp01(fraction) * TotalDistance;
            for (int i = 0; i < distances.Length; i++)
            {
                if (remaining <= distances[i] && distances[i] > 0f)
                {
                    return Vector3.Lerp(Waypoints[i].position, Waypoints[i + 1].position, remaining / distances[i]);
                }
                remaining -= distances[i];
            }
            return Waypoints[Waypoints.Length - 1].position;
        }
    }
}
