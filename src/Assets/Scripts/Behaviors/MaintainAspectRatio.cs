/*
 * Each frame, fits this camera's viewport to a fixed aspect ratio, measured against the letterbox
 * camera's aspect.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviors
{
	/// <summary>
	/// Resizes the camera to maintain the given aspect ratio.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class MaintainAspectRatio : MonoBehaviour
	{
		public Camera letterboxCamera;
		public float aspectRatio = 1.333f; // Default is 4:3

		private Camera camera;

		private void Start()
		{
			camera = GetComponent<Camera>();
		}

		private void Update()
		{
			// The viewport rect is recomputed only when this camera's aspect differs from the
			// target.
			if(!Mathf.Approximately(camera.aspect, aspectRatio))
			{
				if (letterboxCamera.aspect < aspectRatio) {
					// Bars go top and bottom: a letterbox aspect of 1.0 against 1.333 gives a
					// height of 0.75 at y = 0.125.
					camera.rect = new Rect(0f, (1f - letterboxCamera.aspect / aspectRatio)/2, 1f, letterboxCamera.aspect / aspectRatio);
				} else {
					// Bars go left and right: a letterbox aspect of 1.777 against 1.333 gives a
					// width of 0.75 at x = 0.125.
					camera.rect = new Rect((1f - aspectRatio / letterboxCamera.aspect)/2, 0f, aspectRatio/letterboxCamera.aspect, 1f);
				}
			}
		}
	}
}
