/*
 * Wraps a native video-capture capability response in a reference holder.
 */
using System;
using System.Runtime.InteropServices;
namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>
    /// Holds a native pointer to a capture-capabilities response; disposal and every query pass
    /// SelfPtr() to the VideoManager C wrapper.
    /// </summary>
    internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder
    {
        internal GetCaptureCapabilitiesResponse(System.IntPtr selfPointer) : base(selfPointer)
        {
        }

        /// <summary>
        /// Releases the native response through the wrapper's dispose entry point rather than the
        /// passed handle.
        /// </summary>
        protected override void CallDispose(System.Runtime.InteropServices.HandleRef selfPointer)
        {
            Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
        }


        internal Cwrapper.CommonErrorStatus.ResponseStatus GetStatus()
        {
            return Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(SelfPtr());
        }

        /// <summary>
        /// Counts any status above zero as success, so zero and negative statuses read as failure.
        /// </summary>
        internal bool RequestSucceeded()
        {
            return GetStatus() > 0;
        }


        /// <summary>
        /// Wraps the capabilities pointer taken from this response in a NativeVideoCapabilities
        /// object.
        /// </summary>
        internal NativeVideoCapabilities GetData()
        {
            return NativeVideoCapabilities.FromPointer(
                Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(SelfPtr()));
        }


        /// <summary>
        /// Returns null for a zero pointer, so no holder is ever built around an empty handle; any
        /// other pointer gets a new holder.
        /// </summary>
        internal static GetCaptureCapabilitiesResponse FromPointer(IntPtr pointer)
        {
            if (pointer.Equals(System.IntPtr.Zero))
            {
                return null;
            }
            return new GetCaptureCapabilitiesResponse(pointer);
        }
    }
}
