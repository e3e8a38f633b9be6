using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace QuaneniaSoftware.UIStudio.Bar.Design {
	/// <summary>
	/// Edits <see cref="DockableToolBar.Modes"/> in <see cref="ModesDialog"/>, offering the modes of
	/// the toolbar's <see cref="BarManager"/>.
	/// </summary>
	internal class BarModesEditor : UITypeEditor {

		/// <summary>
		/// Shows the dialog and stores the modes it returns in the toolbar's collection, which is returned;
		/// each mode is handed on to the manager, which offers it next time.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			DockableToolBar toolBar = (DockableToolBar)context.Instance;
			BarProcessEventArgs e = new BarProcessEventArgs(BarProcessFlag.GetModes, toolBar);
			toolBar.BarManager.Process(e);

			// The dialog has no OK button: what its list holds when it closes is kept.
			ModesDialog dialog = new ModesDialog((string[])e.ReturnValue, toolBar.Modes.ToArray());
			dialog.ShowDialog();
			context.OnComponentChanging();
			toolBar.Modes.Clear();
			foreach (string mode in dialog.GetModes()) {
				toolBar.Modes.Add(mode);
				toolBar.BarManager.Process(new BarProcessEventArgs(BarProcessFlag.NotifyModeAdded, mode));
			}
			context.OnComponentChanged();
			dialog.Dispose();
			return value;
		}

		/// <summary>
		/// Gets the editor style: modal.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}
	}
}
