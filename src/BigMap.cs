using UnityEngine;
using UnityEngine.SceneManagement;

public class BigMap : MonoBehaviour {
		public PlayerView playerView;
	
		// Use this for initialization
		void Start () {
				// Publishes this scene's player view globally, then sets up the camera.
				GM.Player.PlayerView = playerView;
				GM.Cam.SetUp ();
		}
	
		// Update is called once per frame
		void Update () {
		
		}
}
