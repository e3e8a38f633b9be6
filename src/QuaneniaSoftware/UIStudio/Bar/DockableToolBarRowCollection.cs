using System;
using System.Xml;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Holds the row of a toolbar in each dock position, so that it goes back to that row when docked there again.
	/// </summary>
	internal class DockableToolBarRowCollection {

		// Member variables
		private int[] rowIndexes = new int[4];
		private DockableToolBar toolBar;

		/// <summary>
		/// Returns the row of the toolbar in a dock position, or -1 when it has none there.
		/// </summary>
		/// <param name="position">The dock position.</param>
		internal int GetRowIndex(DockableToolBarPosition position) {
			return (position == DockableToolBarPosition.Floating) ? -1 : this.rowIndexes[(int)position];
		}

		/// <summary>
		/// Reads back the rows that <see cref="WriteToXml"/> writes, from the children of the element at the
		/// reader; the reader is left on the end of the element.
		/// </summary>
		/// <param name="reader">The <see cref="XmlTextReader"/> from which to read.</param>
		internal void ReadFromXml(XmlTextReader reader) {
			if (reader.IsEmptyElement) return;
			int depth = reader.Depth;
			reader.Read();
			while ((!reader.EOF) && (reader.Depth > depth)) {
				if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "Row")) {
					DockableToolBarPosition position = (DockableToolBarPosition)Enum.Parse(typeof(DockableToolBarPosition), reader.GetAttribute("Position"), true);
					this.SetRowIndex(position, Convert.ToInt32(reader.GetAttribute("Index")));
				}
				reader.Read();
			}
		}

		/// <summary>
		/// Forgets the rows and binds the collection to a toolbar.
		/// </summary>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> whose rows the collection holds.</param>
		internal void Reset(DockableToolBar toolBar) {
			this.toolBar = toolBar;
			for (int index = 0; index < this.rowIndexes.Length; index++) this.rowIndexes[index] = -1;
		}

		/// <summary>
		/// Sets the row of the toolbar in a dock position; a floating toolbar has none.
		/// </summary>
		/// <param name="position">The dock position.</param>
		/// <param name="rowIndex">The row, or -1 for none.</param>
		internal void SetRowIndex(DockableToolBarPosition position, int rowIndex) {
			if (position != DockableToolBarPosition.Floating) this.rowIndexes[(int)position] = rowIndex;
		}

		/// <summary>
		/// Writes a Row element with the Position and the Index of the row for each dock position where the toolbar
		/// has one; the row where it is docked now is taken from its dock area.
		/// </summary>
		/// <param name="writer">The <see cref="XmlTextWriter"/> to which to write.</param>
		internal void WriteToXml(XmlTextWriter writer) {
			BarDockArea dockArea = this.toolBar.Parent as BarDockArea;
			if (dockArea != null) this.SetRowIndex(this.toolBar.Position, dockArea.GetRowIndex(this.toolBar));

			for (int index = 0; index < this.rowIndexes.Length; index++) {
				if (this.rowIndexes[index] < 0) continue;
				writer.WriteStartElement("Row");
				writer.WriteAttributeString("Position", ((DockableToolBarPosition)index).ToString());
				writer.WriteAttributeString("Index", this.rowIndexes[index].ToString());
				writer.WriteEndElement();
			}
		}
	}
}
