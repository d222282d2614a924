/*
 * Shows each category drop-down on a real form. DropDownCat1 lists level-1 titles in order, raises
 * its change and leave events and keeps typed text when the list refreshes after an add.
 * DropDownCat2 lists only one parent's level-2 categories and can be cleared. The counters count
 * event calls within one test, since xUnit makes a new instance per test.
 */
using System;
using System.Windows.Forms;
using Xunit;
using QuabeLix.Category;

namespace QuabeLix.Category.Tests
{
	[Collection("CategoryFile")]
	public class DropDownTests
	{
		private int pChanged;
		private int pLeft;
		private Form pForm;
		private TextBox pOther;

		public DropDownTests()
		{
			CategoriesDB.ClearAll();
			pForm = new Form();
			// The extra text box gives focus somewhere to go, so leaving the drop-down raises
			// DropCatLeave.
			pOther = new TextBox();
			pForm.Controls.Add(pOther);
		}

		private void dropCatChanged(object sender, EventArgs e)
		{
			pChanged++;
		}

		private void dropCatLeave(object sender, EventArgs e)
		{
			pLeft++;
		}


		[Fact]
		public void DropDownCat1ListsLevel1ByTitleRaisesItsEventsAndKeepsItsText()
		{
			int rifle = CategoriesDBTests.addLevel1("Rifle");
			CategoriesDBTests.addLevel1("Bow");
			DropDownCat1 drop = new DropDownCat1();
			pForm.Controls.Add(drop);
			// The form must be shown, and DoEvents run, before focus changes take effect.
			pForm.Show();
			try
			{
				drop.DropCatChanged += new EventHandler(dropCatChanged);
				drop.DropCatLeave += new EventHandler(dropCatLeave);
				Assert.Equal("Bow", drop.GetItemText(drop.Items[0]));
				drop.SelectedIndex = 1;
				Assert.Equal(rifle, drop.SelectedValue);
				Assert.NotEqual(0, pChanged);
				drop.Focus();
				Application.DoEvents();
				Assert.True(drop.HasFocus);
				pOther.Focus();
				Application.DoEvents();
				Assert.False(drop.HasFocus);
				Assert.Equal(1, pLeft);
				drop.Text = "Shotgun";
				CategoriesDBTests.addLevel1("Archery");
				// After Archery is added the list holds three items, yet the typed text is kept.
				Assert.Equal("Shotgun", drop.Text);
				Assert.Equal(3, drop.Items.Count);
			}
			finally
			{
				pForm.Dispose();
			}
		}

		[Fact]
		public void DropDownCat2ListsTheLevel2OfOneParentAndKeepsItsText()
		{
			int rifle = CategoriesDBTests.addLevel1("Rifle");
			CategoriesDBTests.addLevel2("Prone", rifle);
			CategoriesDBTests.addLevel2("Standing", CategoriesDBTests.addLevel1("Bow"));
			DropDownCat2 drop = new DropDownCat2();
			pForm.Controls.Add(drop);
			pForm.Show();
			try
			{
				drop.DropCatChanged += new EventHandler(dropCatChanged);
				drop.refreshList(rifle);
				Assert.Single(drop.Items);
				Assert.Equal("Prone", drop.GetItemText(drop.Items[0]));
				drop.Text = "Kneeling";
				Assert.NotEqual(0, pChanged);
				CategoriesDBTests.addLevel2("Sitting", rifle);
				Assert.Equal("Kneeling", drop.Text);
				// Adding Sitting under Rifle refreshes the list to two items while Kneeling stays
				// in the text.
				Assert.Equal(2, drop.Items.Count);
				drop.ClearList();
				Assert.Empty(drop.Items);
			}
			finally
			{
				pForm.Dispose();
			}
		}
	}
}
