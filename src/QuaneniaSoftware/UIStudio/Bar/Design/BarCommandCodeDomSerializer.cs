using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.CodeDom;
using System.Drawing.Design;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.ComponentModel.Design;
using QuaneniaSoftware.ComponentModel.Design.Serialization;



namespace QuaneniaSoftware.UIStudio.Bar.Design {
	/// <summary>
	/// Supports build-time and run-time serialization of a <see cref="BarCommand"/> object.
	/// </summary>
	internal class BarCommandCodeDomSerializer : QuaneniaCodeDomSerializer {

		/// <summary>
		/// Initializes a new instance of the <see cref="BarCommandCodeDomSerializer"/> class.
		/// </summary>
		public BarCommandCodeDomSerializer() : base() {}

		/// <summary>
		/// Deserialized the specified value.
		/// </summary>
		/// <param name="manager">The active <see cref="IDesignerSerializationManager"/>.</param>
		/// <param name="codeObject">The <see cref="CodeObject"/> that contains the serialized data.</param>
		/// <returns>The deserialized object.</returns>
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {
			// Reading back goes entirely through the instance descriptor serializer, which builds
			// the command from the code written by Serialize.
			return this.DeserializeWithInstanceDescriptorSerializer(manager, codeObject);
		}

		/// <summary>
		/// Serializes the specified value.
		/// </summary>
		/// <param name="manager">The active <see cref="IDesignerSerializationManager"/>.</param>
		/// <param name="value">The object to serialize.</param>
		/// <returns>An object that serves as a serialized representation of the value object.</returns>
		public override object Serialize(IDesignerSerializationManager manager, object value) {
			
			// Any failure is shown to the user and then rethrown, so the designer still sees the
			// serialization fail.
			try {

				// Check if a name already exists
				if (manager.GetName(value) != null) return new CodeVariableReferenceExpression(manager.GetName(value));
				
				// Determine if there is already statements being appended to, and if so, note it
				CodeStatementCollection statementCollection = (CodeStatementCollection)manager.Context[typeof(CodeStatementCollection)];
				// This flag is true when this call created the collection, and only then is it
				// pushed and popped on the context stack.
				bool hadContext = false;
				if (statementCollection == null) {
					hadContext = true;
					statementCollection = new CodeStatementCollection();
				}

				// Values that are not BarCommand fall through and make Serialize return null.
				if ((statementCollection != null) && (value is BarCommand)) {
					
					BarCommand command = (BarCommand)value;
					
					// Generate a new name based on the object's name
					StringBuilder sb = new StringBuilder();
					// Only letters from FullName are kept. For example, "File.Save 2" becomes
					// "FileSave". If no letters remain, FindUnusedInstanceName is given an empty
					// base and the type name is passed as well.
					foreach (char c in command.FullName) if (Char.IsLetter(c)) sb.Append(c);
					string generatedPrivateName = base.FindUnusedInstanceName(manager, sb.ToString(), command.GetType().Name, false);
					// The name must be set before the base serializer runs so that references made
					// during serialization resolve to this variable.
					manager.SetName(command, generatedPrivateName);

					// Use the new instance descriptor based design-time serializer to serialize this object
					if (hadContext) manager.Context.Push(statementCollection);
					try {
						return base.SerializeWithInstanceDescriptorSerializer(manager, value);
					}
					finally {
						// The pop is paired with the push above, so an outer serializer's context
						// is left as it was, even when the base serializer throws.
						if (hadContext) manager.Context.Pop();
					}
				}
			}
			catch (Exception exc) {

				// Display a user-friendly error message
				MessageBox.Show("An error was encountered while attempting to serialize an object. " + exc.Message + Environment.NewLine + exc.StackTrace + Environment.NewLine + "This project cannot be compiled or opened in the designer until this problem is resolved. If the problem persists, please contact Sample Vendor technical support at http://support.example/.", "QuaneniaSoftware.UIStudio.Bar.Design.BarCommandCodeDomSerializer.Serialize");
				throw exc;
			}
			return null;
		}
	}
}
