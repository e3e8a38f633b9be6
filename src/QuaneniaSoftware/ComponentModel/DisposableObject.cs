using System;

namespace QuaneniaSoftware.ComponentModel
{

	/// <summary>
	/// Provides a base class for objects that release resources when disposed.
	/// </summary>
	public abstract class DisposableObject : IDisposable
	{

		/// <summary>Releases resources when the object is collected without being disposed.</summary>
		~DisposableObject() {
			Dispose(false);
		}

		/// <summary>Releases all resources used by the object.</summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Releases the resources used by the object.</summary>
		/// <param name="disposing"><see langword="true" /> to release managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing) {
		}

	}

}
