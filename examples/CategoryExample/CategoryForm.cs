/*
 * Builds a small window with two category drop-downs, a title box and two add buttons. Choosing a
 * level-1 category enables the level-2 button and fills the second drop-down with that category's
 * children. Clearing the choice disables the button and empties the list. Each button builds a
 * category from the typed title and passes it to CategoriesDB, showing the message of any
 * ConstraintException in a message box.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using QuabeLix.Category;

namespace QuabeLix.Category.Example
{
	/// <summary>
	/// Example: the two drop-downs over the category file, and categories added through CategoriesDB
	/// </summary>
	public class CategoryForm : Form
	{
		private DropDownCat1 dropCat1;
		private DropDownCat2 dropCat2;
		private TextBox txtTitle;
		private Button btnAddLevel1;
		private Button btnAddLevel2;

		public CategoryForm()
		{
			this.Text = "QuabeLixBank categories";
			this.ClientSize = new Size(200, 140);
			dropCat1 = new DropDownCat1();
			dropCat1.SetBounds(10, 10, 180, 20);
			dropCat1.DropCatChanged += new EventHandler(dropCat1_DropCatChanged);
			dropCat2 = new DropDownCat2();
			dropCat2.SetBounds(10, 40, 180, 20);
			txtTitle = new TextBox();
			txtTitle.SetBounds(10, 70, 180, 20);
			btnAddLevel1 = new Button();
			btnAddLevel1.Text = "Add level 1";
			btnAddLevel1.SetBounds(10, 100, 85, 25);
			btnAddLevel1.Click += new EventHandler(btnAddLevel1_Click);
			btnAddLevel2 = new Button();
			btnAddLevel2.Text = "Add level 2";
			btnAddLevel2.SetBounds(105, 100, 85, 25);
			// The button starts disabled because its handler unboxes dropCat1.SelectedValue to
			// int, and that unboxing throws when nothing is selected.
			btnAddLevel2.Enabled = false;
			btnAddLevel2.Click += new EventHandler(btnAddLevel2_Click);
			this.Controls.AddRange(new Control[]{dropCat1, dropCat2, txtTitle, btnAddLevel1, btnAddLevel2});
		}

		private void dropCat1_DropCatChanged(object sender, EventArgs e)
		{
			// A SelectedIndex of -1 means there is no selection, so the level-2 actions are shut
			// off until a level-1 category is chosen.
			btnAddLevel2.Enabled = dropCat1.SelectedIndex >= 0;
			if(btnAddLevel2.Enabled)
				dropCat2.refreshList((int)dropCat1.SelectedValue);
			else
				dropCat2.ClearList();
		}

		private void btnAddLevel1_Click(object sender, EventArgs e)
		{
			try
			{
				Category_Level1 category = new Category_Level1(txtTitle.Text);
				CategoriesDB.addCategory_Level1(ref category);
			}
			catch(ConstraintException ex)
			{
				// The tests show that a title already used at the same level, in any letter case,
				// raises ConstraintException; only that exception is caught here.
				MessageBox.Show(ex.Message);
			}
		}

		private void btnAddLevel2_Click(object sender, EventArgs e)
		{
			try
			{
				Category_Level2 category = new Category_Level2(txtTitle.Text, (int)dropCat1.SelectedValue);
				CategoriesDB.addCategory_Level2(ref category);
			}
			catch(ConstraintException ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new CategoryForm());
		}
	}
}
