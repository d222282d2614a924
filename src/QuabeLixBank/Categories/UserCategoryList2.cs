/*
 * A combo box listing the level 2 categories under one level 1 parent, loaded on demand through
 * refreshList and emptied with ClearList. Like the level 1 box, it passes on selection, text and
 * focus changes as its own events. It keeps its text across CategoriesDB updates by saving it on
 * the warning event and restoring it on completion.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace QuabeLix.Category
{
	#region Usercategories
	/// <summary>
	/// Drop down list of the categories level 2.
	/// </summary>
	public class DropDownCat2 : System.Windows.Forms.ComboBox
	{

		bool _HasFocus;
		string tempCatText = "";


		#region events
		/// <summary>
		/// Fired when drop down list item changed
		/// </summary>
		public event EventHandler DropCatChanged;

		/// <summary>
		/// Fired when control loose focus
		/// </summary>
		public event EventHandler DropCatLeave;
		#endregion
		private System.ComponentModel.Container components;

		#region constructor/destructor
		/// <summary>
		/// No data source is bound here; the list stays empty until refreshList is called with a
		/// parent id.
		/// </summary>
		public DropDownCat2():base()
		{
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// add events
			this.Enter += new EventHandler(DropDownCat2_Enter);
			this.Leave += new EventHandler(DropDownCat2_Leave);
			this.SelectedValueChanged +=new EventHandler(DropDownCat2_SelectedValueChanged);
			this.TextChanged +=new EventHandler(DropDownCat2_TextChanged);
			// These are static subscriptions; Dispose removes them so that CategoriesDB does not
			// keep the control alive.
			CategoriesDB.CategoryUpdateWarning +=new EventHandler(CategoriesDB_CategoryUpdateWarning);
			CategoriesDB.CategoryUpdateComplete +=new EventHandler(CategoriesDB_CategoryUpdateComplete);

		}
		
		/// <summary>
		/// remove all events
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			this.Enter -= new EventHandler(DropDownCat2_Enter);
			this.Leave -= new EventHandler(DropDownCat2_Leave);
			this.SelectedValueChanged -=new EventHandler(DropDownCat2_SelectedValueChanged);
			this.TextChanged -=new EventHandler(DropDownCat2_TextChanged);
			CategoriesDB.CategoryUpdateWarning -=new EventHandler(CategoriesDB_CategoryUpdateWarning);
			CategoriesDB.CategoryUpdateComplete -=new EventHandler(CategoriesDB_CategoryUpdateComplete);
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region events handler
		private void DropDownCat2_Enter(object sender, EventArgs e)
		{
			HasFocus = true;
		}
		private void DropDownCat2_Leave(object sender, EventArgs e)
		{
			HasFocus = false;
			if(DropCatLeave != null)
				DropCatLeave(this,new EventArgs());
		}
		private void DropDownCat2_SelectedValueChanged(object sender, EventArgs e)
		{
			if(DropCatChanged != null)
				DropCatChanged(this,new EventArgs());
		}
		private void DropDownCat2_TextChanged(object sender, EventArgs e)
		{
			if(DropCatChanged != null)
				DropCatChanged(this,new EventArgs());
		}
		#endregion
		/// <summary>
		/// Binds to a new DataView filtered on the parent id, so id 5 gives CD_IDParent=5; an id
		/// with no children yields an empty list rather than an error.
		/// </summary>
		public void refreshList(int id)
		{
			DataView dv = CategoriesDB.getCategory_Level2List(id);
			this.DataSource = dv;
			this.DisplayMember = CategoriesDB.TitleField;
			this.ValueMember = "CD_ID";
			// When rows exist, binding selects the first one; resetting the index leaves the box
			// blank until the user chooses.
			if(dv.Count > 0)
				this.SelectedIndex = -1;
		}
		public void ClearList()
		{
			this.DataSource = null;
		}
		private void CategoriesDB_CategoryUpdateWarning(object sender, EventArgs e)
		{
			// Text is stored rather than SelectedText, so the whole displayed entry is kept.
			tempCatText = this.Text;
		}

		private void CategoriesDB_CategoryUpdateComplete(object sender, EventArgs e)
		{
			// Clears and then rewrites both the selected text and the text, so a non-empty saved
			// value raises TextChanged and therefore DropCatChanged.
			this.SelectedText = "";

			this.Text = "";
			this.SelectedText = tempCatText;

			this.Text = tempCatText;
		}

		#region Component Designer generated code
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// DropDownCat2
			// 
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		public bool HasFocus
		{
			get{return _HasFocus;}
			set{_HasFocus = value;}
		}
	}
	#endregion
}
