// Stand-in for the Google Play Games native bridge (GooglePlayGames.Native.Cwrapper, .PInvoke): the video
// capture calls that src/GooglePlayGames/Native/PInvoke/GetCaptureCapabilitiesResponse.cs makes. Google Play services are not
// available here: every response reports an error and carries no data.
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.Cwrapper
{
	internal static class CommonErrorStatus
	{
		internal enum ResponseStatus
		{
			ERROR_NOT_AUTHORIZED = -3
		}
	}

	internal static class VideoManager
	{
		internal static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
		{
		}

		internal static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
		{
			return CommonErrorStatus.ResponseStatus.ERROR_NOT_AUTHORIZED;
		}

		internal static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
		{
			return IntPtr.Zero;
		}
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	/// <summary>Owns a native pointer and releases it once through CallDispose.</summary>
	internal abstract class BaseReferenceHolder : IDisposable
	{
		private readonly HandleRef selfPointer;
		private bool disposed;

		public BaseReferenceHolder(IntPtr pointer)
		{
			selfPointer = new HandleRef(this, pointer);
		}

		protected abstract void CallDispose(HandleRef selfPointer);

		protected HandleRef SelfPtr()
		{
			if (disposed) throw new InvalidOperationException("Attempted to use object after it was cleaned up");
			return selfPointer;
		}

		public void Dispose()
		{
			if (disposed) return;
			CallDispose(selfPointer);
			disposed = true;
		}
	}

	internal class NativeVideoCapabilities : BaseReferenceHolder
	{
		internal NativeVideoCapabilities(IntPtr pointer) : base(pointer)
		{
		}

		protected override void CallDispose(HandleRef selfPointer)
		{
		}

		internal static NativeVideoCapabilities FromPointer(IntPtr pointer)
		{
			return pointer == IntPtr.Zero ? null : new NativeVideoCapabilities(pointer);
		}
	}
}
