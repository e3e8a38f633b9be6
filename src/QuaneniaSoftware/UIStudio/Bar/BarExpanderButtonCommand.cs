using System;
using System.ComponentModel;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies what fills the popup of a <see cref="BarExpanderButtonCommand"/>.
	/// </summary>
	public enum BarExpanderButtonCommandPopulationStyle {
		/// <summary>The command adds nothing by itself.</summary>
		None,
		/// <summary>The standard list of the MDI child windows.</summary>
		StandardMdiWindowList
	}

	/// <summary>
	/// Represents a <see cref="BarCommand"/> whose links expand into a list of items, such as the MDI window list.
	/// </summary>
	public class BarExpanderButtonCommand : BarCommand {

		// Member variables
		private BarExpanderButtonCommandPopulationStyle populationStyle;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarExpanderButtonCommand"/> class.
		/// </summary>
		/// <param name="category">The name of the category.</param>
		/// <param name="name">A name to use programmatically to identify the command.</param>
		/// <param name="text">The text of the command.</param>
		/// <param name="imageIndex">The index of the image to display for the command in its bar item representation.</param>
		/// <exception cref="ArgumentException">
		///		<para><paramref name="category"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		///		<para>-or-</para>
		///		<para><paramref name="name"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		/// </exception>
		public BarExpanderButtonCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex) {
			this.ResetPopulationStyle();
		}

		/// <summary>
		/// Returns a clone of the command.
		/// </summary>
		protected internal override BarCommand CloneToType(Type targetType) {
			BarCommand clone = base.CloneToType(targetType);
			if (clone is BarExpanderButtonCommand) ((BarExpanderButtonCommand)clone).populationStyle = this.populationStyle;
			return clone;
		}

		/// <summary>
		/// Creates a new instance of <see cref="BarExpanderButtonLink"/>.
		/// </summary>
		/// <returns>A <see cref="BarCommandLink"/> instance.</returns>
		public override BarCommandLink CreateCommandLink() {
			return new BarExpanderButtonLink(this);
		}

		/// <summary>
		/// What fills the popup of the command's links.
		/// </summary>
		[Category("Behavior")]
		[Description("What fills the popup of the command's links.")]
		public BarExpanderButtonCommandPopulationStyle PopulationStyle {
			get { return this.populationStyle; }
			set { this.populationStyle = value; }
		}

		/// <summary>
		/// Resets the <see cref="PopulationStyle"/> property to its default value.
		/// </summary>
		public virtual void ResetPopulationStyle() {
			this.PopulationStyle = BarExpanderButtonCommandPopulationStyle.None;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="PopulationStyle"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializePopulationStyle() {
			return (this.PopulationStyle != BarExpanderButtonCommandPopulationStyle.None);
		}

		/// <summary>
		/// Reads attributes from an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		protected internal override void ReadAttributesFromXml(BarLayoutXmlSerializer serializer) {
			base.ReadAttributesFromXml(serializer);
			string populationStyle = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "populationStyle", null);
			if (populationStyle != null) this.populationStyle = (BarExpanderButtonCommandPopulationStyle)Enum.Parse(typeof(BarExpanderButtonCommandPopulationStyle), populationStyle, true);
		}

		/// <summary>
		/// Writes attributes to an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance to which to write.</param>
		protected internal override void WriteAttributesToXml(BarLayoutXmlSerializer serializer) {
			base.WriteAttributesToXml(serializer);
			if (this.ShouldSerializePopulationStyle()) serializer.Writer.WriteAttributeString("populationStyle", this.populationStyle.ToString());
		}
	}
}
