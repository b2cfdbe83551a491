/*
 * Response that carries one typed value on success, or violation texts on failure. The non-generic
 * GenericResponse is the bool form.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	[Serializable]
	public class GenericResponse : GenericResponse<bool>
	{
		public GenericResponse(bool response)
			: base(response)
		{
		}

		public GenericResponse(string securityViolation, string businessViolation)
			: base(securityViolation, businessViolation)
		{
		}
	}

	[Serializable]
	public class GenericResponse<T> : ServiceResponse
	{
		public virtual T Response { get; set; }

		public GenericResponse()
		{
			Success = true;
		}

		public GenericResponse(T response)
		{
			Success = true;
			Response = response;
		}

		public GenericResponse(string securityViolation, string businessViolation)
		{
			Success = false;
			SecurityViolation = securityViolation;
			BusinessViolation = businessViolation;
		}

		/// <summary>
		/// Lets a method declared to return GenericResponse&lt;T&gt; return a bare T, which becomes
		/// a successful response. For bool this produces GenericResponse&lt;bool&gt;, not the
		/// non-generic subclass.
		/// </summary>
		public static implicit operator GenericResponse<T>(T response)
		{
			return new GenericResponse<T>(response);
		}
	}
}
