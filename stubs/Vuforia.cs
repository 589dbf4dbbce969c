// Stand-in for the Vuforia AR SDK: an image target that tells its handlers when the camera
// finds or loses it. No camera is read; SetTracked is the camera's side.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler {
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour {
		public enum Status { NO_POSE, DETECTED, TRACKED, EXTENDED_TRACKED }
		private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		private Status status = Status.NO_POSE;

		public string TrackableName => gameObject.name;
		public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

		public void SetTracked(bool found) {
			Status previous = status;
			status = found ? Status.TRACKED : Status.NO_POSE;
			foreach (ITrackableEventHandler handler in handlers) handler.OnTrackableStateChanged(previous, status);
		}
	}
}
