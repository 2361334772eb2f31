/*
 * Carries the Track chosen in a TrackView's OnSelectTrack event to its handlers.
 */
using System;

public class OnSelectTrackArgs : EventArgs {
	public Track track;

	public OnSelectTrackArgs(Track track){
		this.track = track;
	}
}
