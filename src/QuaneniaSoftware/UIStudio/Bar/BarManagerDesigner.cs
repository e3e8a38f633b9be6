using System.ComponentModel.Design;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// The designer of the <see cref="BarManager"/> component: its verb opens the Customize dialog.
	/// </summary>
	internal class BarManagerDesigner : ComponentDesigner {

		/// <summary>
		/// Gets the verb that customizes the bars of the manager.
		/// </summary>
		public override DesignerVerbCollection Verbs {
			get {
				return new DesignerVerbCollection(new DesignerVerb[] {
					new DesignerVerb("Customize...", delegate { BarEditorHelper.EditBars((BarManager)this.Component, null); })
				});
			}
		}
	}
}
