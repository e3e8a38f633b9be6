using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace QuaneniaSoftware.UIStudio.Bar.Design {
	/// <summary>
	/// Gives the <see cref="InstanceDescriptor"/> of a <see cref="BarCommandLink"/>: the constructor
	/// of its type that takes its command.
	/// </summary>
	internal class BarCommandLinkConverter : TypeConverter {

		/// <summary>
		/// Returns whether the converter can convert to the given type.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return (destinationType == typeof(InstanceDescriptor)) || base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the link to the given type.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if ((destinationType == typeof(InstanceDescriptor)) && (value is BarCommandLink)) {
				BarCommandLink link = (BarCommandLink)value;
				return new InstanceDescriptor(link.GetType().GetConstructor(new Type[] { link.CommandCore.GetType() }), new object[] { link.CommandCore }, false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
