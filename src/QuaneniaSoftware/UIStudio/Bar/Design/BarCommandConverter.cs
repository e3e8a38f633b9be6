using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace QuaneniaSoftware.UIStudio.Bar.Design {
	/// <summary>
	/// Gives the <see cref="InstanceDescriptor"/> of a <see cref="BarCommand"/>: its
	/// (category, name, text, imageIndex) constructor.
	/// </summary>
	internal class BarCommandConverter : TypeConverter {

		/// <summary>
		/// Returns whether the converter can convert to the given type.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return (destinationType == typeof(InstanceDescriptor)) || base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the command to the given type.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if ((destinationType == typeof(InstanceDescriptor)) && (value is BarCommand)) {
				BarCommand command = (BarCommand)value;
				return new InstanceDescriptor(command.GetType().GetConstructor(new Type[] { typeof(string), typeof(string), typeof(string), typeof(int) }),
					new object[] { command.Category, command.Name, command.Text, command.ImageIndex }, false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
