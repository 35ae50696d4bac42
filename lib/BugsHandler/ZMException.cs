// ZMException: the product's own exception, carrying a numeric error code (e.g. 10000 "no active
// plug-in/profile", or a dial-up error code that DUNError turns into a message key).
using System;
using System.Runtime.Serialization;

namespace CyreZo
{
	[Serializable]
	public class ZMException : ApplicationException
	{
		private int code;

		public ZMException(int code, string message) : base(message)
		{
			this.code = code;
		}

		public ZMException(int code, string message, Exception innerException) : base(message, innerException)
		{
			this.code = code;
		}

		protected ZMException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			code = info.GetInt32("ZMCode");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("ZMCode", code);
		}

		/// <summary>The error code.</summary>
		public int Code
		{
			get { return code; }
		}
	}
}
