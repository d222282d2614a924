/*
 * A combo box bound to CategoriesDB's level 1 categories, sorted by title, that passes on its own
 * selection, text and focus changes as DropCatChanged and DropCatLeave. It also listens to
 * CategoriesDB's static update events. Before a change it saves the displayed text, and after the
 * change it writes the text back, since editing the bound table can reset what the box shows.
 * Dispose must run to detach those static handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace QuabeLix.Category
{
	/// <summary>
	/// Drop down list of the categories level 1.
	/// </summary>
	public class DropDownCat1 : System.Windows.Forms.ComboBox
	{
		private System.ComponentModel.Container components;

		/// <summary>
		/// Set on Enter, cleared on Leave, and exposed through HasFocus.
		/// </summary>
		private bool _HasFocus;
		string tempCatText = "";

		/// <summary>
		/// Fired when drop down list item changed
		/// </summary>
		public event EventHandler DropCatChanged;

		/// <summary>
		/// Fired when control loose focus
		/// </summary>
		public event EventHandler DropCatLeave;

		#region constructor/destructor
		public DropDownCat1():base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			DataView dv = CategoriesDB.getCategory_Level1List();
			this.DataSource = dv;
			this.DisplayMember = CategoriesDB.TitleField;
			// CD_ID is the table key, so SelectedValue gives the id that CategoriesDB's lookups
			// expect.
			this.ValueMember = "CD_ID";
			this.DropDownStyle = ComboBoxStyle.DropDown;
			this.Enter += new EventHandler(DropDownCat1_Enter);
			this.Leave += new EventHandler(DropDownCat1_Leave);
			this.SelectedValueChanged +=new EventHandler(DropDownCat1_SelectedValueChanged);
			this.TextChanged +=new EventHandler(DropDownCat1_TextChanged);
			CategoriesDB.CategoryUpdateWarning +=new EventHandler(CategoriesDB_CategoryUpdateWarning);
			CategoriesDB.CategoryUpdateComplete +=new EventHandler(CategoriesDB_CategoryUpdateComplete);
			// Binding selects the first row; clearing the index, the selected text and the text
			// leaves the box blank until the user chooses.
			this.SelectedIndex = -1;
			this.SelectedText ="";
			this.Text="";

		}
		
		/// <summary>
		/// remove all events
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// The static CategoriesDB events hold references to this control, so without removing
			// them a disposed box would keep receiving updates.
			this.Enter -= new EventHandler(DropDownCat1_Enter);
			this.Leave -= new EventHandler(DropDownCat1_Leave);
			this.SelectedValueChanged -=new EventHandler(DropDownCat1_SelectedValueChanged);
			this.TextChanged -=new EventHandler(DropDownCat1_TextChanged);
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

		#region Component Designer generated code
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// DropDownCat1
			// 
			this.Name = "DropDownCat1";
			this.Size = new System.Drawing.Size(152, 120);

		}
		#endregion

		#region event handler
		private void DropDownCat1_Enter(object sender, EventArgs e)
		{
			HasFocus = true;
		}
		private void DropDownCat1_Leave(object sender, EventArgs e)
		{
			HasFocus = false;
			if(DropCatLeave != null)
				DropCatLeave(this,new EventArgs());
		}
		private void DropDownCat1_SelectedValueChanged(object sender, EventArgs e)
		{
			if(DropCatChanged != null)
				DropCatChanged(this,new EventArgs());
		}
		/// <summary>
		/// Typing also raises DropCatChanged, so subscribers can see text that matches no list
		/// item.
		/// </summary>
		private void DropDownCat1_TextChanged(object sender, EventArgs e)
		{
			if(DropCatChanged != null)
				DropCatChanged(this,new EventArgs());
		}

		private void CategoriesDB_CategoryUpdateWarning(object sender, EventArgs e)
		{
			// Selecting from 0 with length 1000 covers the whole text of any title shorter than
			// 1000 characters, so SelectedText returns all of it.
			this.SelectionStart = 0;
			this.SelectionLength = 1000;
			tempCatText = this.SelectedText;
		}

		private void CategoriesDB_CategoryUpdateComplete(object sender, EventArgs e)
		{
			this.SelectionStart = 0;
			this.SelectionLength = 1000;
			this.SelectedText = tempCatText;
			this.Text = tempCatText;
		}
		#endregion
		public bool HasFocus
		{
			get{return _HasFocus;}
			set{_HasFocus = value;}
		}
	}
}
