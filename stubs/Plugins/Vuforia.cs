// Stand-in for Vuforia, the marker tracker: there is no camera here, so the host reports a marker's status
// through TrackableBehaviour.ReportStatus; the torch's state is kept and printed.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
	public enum Status
	{
		NOT_FOUND,
		DETECTED,
		TRACKED,
		EXTENDED_TRACKED,
	}

	readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
	Status status = Status.NOT_FOUND;

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
	{
		handlers.Add(handler);
	}

	/// <summary>
	/// The tracker's new status for this marker, told to each registered handler
	/// </summary>
	public void ReportStatus(Status newStatus)
	{
		Status previous = status;
		status = newStatus;
		foreach (ITrackableEventHandler h in handlers)
			h.OnTrackableStateChanged(previous, newStatus);
	}
}

public class CameraDevice
{
	public static readonly CameraDevice Instance = new CameraDevice();

	public bool torchOn { get; private set; }

	public bool SetFlashTorchMode(bool on)
	{
		torchOn = on;
		Debug.Log("Flash torch " + (on ? "on" : "off"));
		return true;
	}
}
