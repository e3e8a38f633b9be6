using System;
using System.CodeDom;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace QuaneniaSoftware.ComponentModel.Design.Serialization {
	/// <summary>
	/// Base of the CodeDOM serializers that write an object as a variable created through the
	/// <see cref="InstanceDescriptor"/> its <see cref="TypeConverter"/> gives.
	/// </summary>
	internal class QuaneniaCodeDomSerializer : CodeDomSerializer {

		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneniaCodeDomSerializer"/> class.
		/// </summary>
		public QuaneniaCodeDomSerializer() {}

		/// <summary>
		/// Returns a name that no instance known to the manager has yet.
		/// </summary>
		/// <param name="manager">The active <see cref="IDesignerSerializationManager"/>.</param>
		/// <param name="baseName">The preferred name; may be empty.</param>
		/// <param name="typeName">The name used, with a number, when <paramref name="baseName"/> is empty.</param>
		/// <param name="alwaysAppendNumber"><see langword="true"/> to add a number even when the base name is free.</param>
		/// <returns><paramref name="baseName"/> when it is free, otherwise the base name (or the type name) followed by the first free number.</returns>
		protected string FindUnusedInstanceName(IDesignerSerializationManager manager, string baseName, string typeName, bool alwaysAppendNumber) {
			if ((baseName == null) || (baseName.Length == 0)) {
				baseName = typeName;
				alwaysAppendNumber = true;
			}
			if ((!alwaysAppendNumber) && (manager.GetInstance(baseName) == null))
				return baseName;
			int number = 1;
			while (manager.GetInstance(baseName + number) != null)
				number++;
			return baseName + number;
		}

		/// <summary>
		/// Writes the value, which must already have a name, as a variable declaration whose initializer
		/// calls the constructor of its <see cref="InstanceDescriptor"/>, followed by what the descriptor
		/// leaves out: an assignment for each property whose value should be serialized, and for a
		/// property marked <see cref="DesignerSerializationVisibility.Content"/> an <c>Add</c> call for
		/// each of its items. A value that can't be written as an expression is left out.
		/// </summary>
		/// <param name="manager">The active <see cref="IDesignerSerializationManager"/>; its context must hold a <see cref="CodeStatementCollection"/>.</param>
		/// <param name="value">The object to serialize.</param>
		/// <returns>A <see cref="CodeVariableReferenceExpression"/> to the variable.</returns>
		protected object SerializeWithInstanceDescriptorSerializer(IDesignerSerializationManager manager, object value) {
			InstanceDescriptor descriptor = (InstanceDescriptor)TypeDescriptor.GetConverter(value).ConvertTo(value, typeof(InstanceDescriptor));
			CodeExpression[] arguments = new CodeExpression[descriptor.Arguments.Count];
			int index = 0;
			foreach (object argument in descriptor.Arguments)
				arguments[index++] = this.SerializeValueToExpression(manager, argument);
			string name = manager.GetName(value);
			CodeStatementCollection statements = (CodeStatementCollection)manager.Context[typeof(CodeStatementCollection)];
			statements.Add(new CodeVariableDeclarationStatement(value.GetType(), name, new CodeObjectCreateExpression(descriptor.MemberInfo.DeclaringType, arguments)));
			CodeVariableReferenceExpression reference = new CodeVariableReferenceExpression(name);

			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(value)) {
				if (!property.ShouldSerializeValue(value))
					continue;
				CodePropertyReferenceExpression target = new CodePropertyReferenceExpression(reference, property.Name);
				try {
					if (property.SerializationVisibility == DesignerSerializationVisibility.Content) {
						foreach (object item in (IEnumerable)property.GetValue(value)) {
							CodeExpression itemExpression = this.SerializeValueToExpression(manager, item);
							if (itemExpression != null)
								statements.Add(new CodeMethodInvokeExpression(target, "Add", itemExpression));
						}
					}
					else if ((!property.IsReadOnly) && (property.SerializationVisibility == DesignerSerializationVisibility.Visible)) {
						CodeExpression valueExpression = this.SerializeValueToExpression(manager, property.GetValue(value));
						if (valueExpression != null)
							statements.Add(new CodeAssignStatement(target, valueExpression));
					}
				}
				catch (Exception) {
					// The manager can't write the value: the property is left out
				}
			}
			return reference;
		}

		/// <summary>
		/// Writes strings and numbers as literals; other values, such as a link's command, go through
		/// their own serializer, so a command is declared before the link made from it.
		/// </summary>
		private CodeExpression SerializeValueToExpression(IDesignerSerializationManager manager, object value) {
			return ((value == null) || (value is string) || value.GetType().IsPrimitive) ? new CodePrimitiveExpression(value) : this.SerializeToExpression(manager, value);
		}

		/// <summary>
		/// Reads back what <see cref="SerializeWithInstanceDescriptorSerializer"/> wrote: each variable
		/// declaration creates its object under the variable's name, and the assignments and
		/// <c>Add</c> calls are applied to those objects.
		/// </summary>
		/// <param name="manager">The active <see cref="IDesignerSerializationManager"/>.</param>
		/// <param name="codeObject">The <see cref="CodeStatementCollection"/> holding the statements.</param>
		/// <returns>The object made by the last declaration.</returns>
		protected object DeserializeWithInstanceDescriptorSerializer(IDesignerSerializationManager manager, object codeObject) {
			object result = null;
			foreach (CodeStatement statement in (CodeStatementCollection)codeObject) {
				CodeVariableDeclarationStatement declaration = statement as CodeVariableDeclarationStatement;
				if (declaration != null)
					result = this.DeserializeExpression(manager, declaration.Name, declaration.InitExpression);
				else
					this.DeserializeStatement(manager, statement);
			}
			return result;
		}
	}
}
