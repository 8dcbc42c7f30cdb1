// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the camera component keeps its targets and
// follow flags; moves are instant on the game's XZ plane (horizontal x, vertical z). The scene's camera rig
// is not there, so Instance makes one on a new object when the scene has none. Nothing follows or draws.
// Members the game calls only.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D s_Instance;

        public bool FollowHorizontal = true;
        public bool FollowVertical = true;
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        public static ProCamera2D Instance
        {
            get
            {
                if (s_Instance == null) s_Instance = FindObjectOfType<ProCamera2D>();
                if (s_Instance == null) s_Instance = new GameObject("ProCamera2D").AddComponent<ProCamera2D>();
                return s_Instance;
            }
        }

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);
        }

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            var p = transform.position;
            transform.position = new Vector3(cameraPos.x, p.y, cameraPos.y);
        }

        // Centres the camera on its targets at once.
        public void Reset()
        {
            float x = 0f, z = 0f, wx = 0f, wz = 0f;
            foreach (var t in CameraTargets)
            {
                if (t.TargetTransform == null) continue;
                var p = t.TargetTransform.position;
                x += (p.x + t.TargetOffset.x) * t.TargetInfluenceH; wx += t.TargetInfluenceH;
                z += (p.z + t.TargetOffset.y) * t.TargetInfluenceV; wz += t.TargetInfluenceV;
            }
            var pos = transform.position;
            MoveCameraInstantlyToPosition(new Vector2(wx > 0f ? x / wx : pos.x, wz > 0f ? z / wz : pos.z));
        }
    }
}
