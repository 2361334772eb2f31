// Stand-in for the Everyplay SDK (global Everyplay class): recording is not supported on this device, so
// nothing records, plays or shows, and the face camera permission is answered "not granted".
using UnityEngine;

public static class Everyplay
{
	public delegate void FaceCamRecordingPermissionDelegate(bool granted);

	public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;

	public static bool IsRecordingSupported() { return false; }

	public static bool IsRecording() { return false; }

	public static void StopRecording() { }

	public static void Show()
	{
		Debug.Log("[Everyplay] not supported: nothing to show");
	}

	public static void PlayLastRecording()
	{
		Debug.Log("[Everyplay] not supported: no recording to play");
	}

	public static bool FaceCamIsSessionRunning() { return false; }

	public static void FaceCamStopSession() { }

	public static void FaceCamSetPreviewVisible(bool visible) { }

	public static bool FaceCamIsRecordingPermissionGranted() { return false; }

	/// <summary>No face camera here: the request is answered at once, not granted.</summary>
	public static void FaceCamRequestRecordingPermission()
	{
		if (FaceCamRecordingPermission != null) FaceCamRecordingPermission(false);
	}
}
