using UnityEngine;

/// <summary>
/// Moves local position and Euler rotation linearly from their start values to their end values
/// over duration seconds, then holds the end values. Euler angles are lerped per component, so 0 to
/// 350 turns the long way.
/// </summary>
public class ltMotionTween : MonoBehaviour {
		public Vector3 fromPos;
		public Vector3 toPos;
		public Vector3 fromRot;
		public Vector3 toRot;
		public float duration = 1;

		float deltaTime = 0;

		// Use this for initialization
		void Start () {
				transform.localPosition = fromPos;
				transform.localRotation = Quaternion.Euler (fromRot);
		}

		// Update is called once per frame
		void Update () {
				deltaTime += Time.deltaTime;
				transform.localPosition = Vector3.Lerp (fromPos, toPos, Mathf.Clamp (deltaTime, 0, duration) / duration);
				transform.localRotation = Quaternion.Euler (Vector3.Lerp (fromRot, toRot, Mathf.Clamp (deltaTime, 0, duration) / duration));
		}

		/// <summary>
		/// Restarts the motion from its start values, e.g. when the object is shown again.
		/// </summary>
		public void ReActivateLerp () {
				deltaTime = 0;
				transform.localPosition = fromPos;
				transform.localRotation = Quaternion.Euler (fromRot);
		}
}
