namespace Threads
{
	/// <summary>
	/// Can be thought of as the "inverse delegate-class"; it is just intended for our
	/// wrapper-class... use that methos, but consider that "void*" as
	/// "user arguments" is kind of not an alternative when porting...
	/// </summary>
	public class DotNetThreadProc_ForwarderClass
	{
		/// <summary>
		/// Untyped user argument carried for the wrapped thread procedure.
		/// </summary>
		unsafe void* m_Argument;
	}
}
