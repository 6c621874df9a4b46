// Stand-in for the Tango depth device's SDK (Tango namespace). TangoApplication connects at its
// Start and, while the depth rate is not DISABLED and the sensor delivers, hands each depth
// listener a depth frame once a frame. TangoPointCloud sees a room made of planes that the scene
// sets, and finds the one under a touch.
using System.Collections.Generic;
using UnityEngine;

namespace Tango
{
    public interface ITangoLifecycle
    {
        void OnTangoPermissions(bool permissionsGranted);
        void OnTangoServiceConnected();
        void OnTangoServiceDisconnected();
    }

    public interface ITangoDepth
    {
        void OnTangoDepthAvailable(TangoUnityDepth tangoDepth);
    }

    public class TangoUnityDepth
    {
    }

    public static class TangoEnums
    {
        public enum TangoDepthCameraRate { DISABLED, MAXIMUM }
    }

    public class TangoApplication : MonoBehaviour
    {
        /// <summary>Whether the depth sensor delivers (the host's `depth on|off`).</summary>
        public bool m_depthDelivers = true;
        readonly List<object> m_listeners = new List<object>();
        TangoEnums.TangoDepthCameraRate m_rate = TangoEnums.TangoDepthCameraRate.MAXIMUM;

        public void Register(object listener) { m_listeners.Add(listener); }
        public void Unregister(object listener) { m_listeners.Remove(listener); }

        public void SetDepthCameraRate(TangoEnums.TangoDepthCameraRate rate)
        {
            m_rate = rate;
            Debug.Log("Tango: depth camera rate " + rate);
        }

        void Start()
        {
            Debug.Log("Tango: service connected");
            foreach (ITangoLifecycle l in m_listeners.FindAll(l => l is ITangoLifecycle))
            {
                l.OnTangoPermissions(true);
                l.OnTangoServiceConnected();
            }
        }

        void Update()
        {
            if (m_rate == TangoEnums.TangoDepthCameraRate.DISABLED || !m_depthDelivers) return;
            foreach (ITangoDepth l in m_listeners.FindAll(l => l is ITangoDepth))
                l.OnTangoDepthAvailable(new TangoUnityDepth());
        }
    }

    public class TangoPointCloud : MonoBehaviour
    {
        /// <summary>The room the sensor sees.</summary>
        public List<Plane> m_room = new List<Plane>();

        /// <summary>The nearest room plane in front along the camera's ray through the touch, and the point hit.</summary>
        public bool FindPlane(Camera cam, Vector2 pos, out Vector3 planeCenter, out Plane plane)
        {
            Ray ray = cam.ScreenPointToRay(pos);
            float best = float.MaxValue, enter;
            planeCenter = Vector3.zero;
            plane = new Plane();
            foreach (Plane p in m_room)
                if (p.Raycast(ray, out enter) && enter < best)
                {
                    best = enter;
                    plane = p;
                    planeCenter = ray.GetPoint(enter);
                }
            return best < float.MaxValue;
        }
    }
}
