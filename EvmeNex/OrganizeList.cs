/*
 * Modal dialog for organizing the favorites kept in RecentDataStorage: the user can run, rename,
 * delete and reorder entries. Every handler indexes the list obtained from FavoritesList by the
 * selected row's position. That works because SetDataListView rebuilds one row per entry in list
 * order after each change. The constructor only sets captions, events and widths, so
 * OrganizeFavoritesListHelper fills the rows with SetDataListView before showing the form.
 * Pressing OK saves the storage and refreshes the recent listings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvmeNex.UIReader;
using EvmeNex.UIReader.Model;

namespace EvmeNex
{
    public class OrganizeFavoritesList : Form
    {
        #region Constructors

        public OrganizeFavoritesList()
        {
            InitializeComponent();
            // Kept for the form's lifetime; deletes, swaps and renames are applied to this list
            // directly.
            recentDataCollection = RecentDataStorage.Instance.FavoritesList;

            Text = LocalizationHelper.__("ui.datainput.favs.manager");
            columnHeader1Name.Text = LocalizationHelper.__("ui.name");
            columnHeader2Cmd.Text = LocalizationHelper.__("ui.command");
            columnHeader3Refs.Text = LocalizationHelper.__("sta.in.ranges");
            recallButton.Text = LocalizationHelper.__("ui.run");
            renameButton.Text = LocalizationHelper.__("ui.menu.tabsheets.rename");
            deleteButton.Text = LocalizationHelper.__("ui.menu.edit.delete");
            downButton.Text = LocalizationHelper.__("ui.window.glm.down");
            upButton.Text = LocalizationHelper.__("ui.window.glm.up");

            recallButton.Click += RecallButton_Click;
            renameButton.Click += RenameButton_Click;
            closeButton.Click += CloseButton_Click;
            upButton.Click += UpButton_Click;
            downButton.Click += DownButton_Click;
            deleteButton.Click += DeleteButton_Click;

            // The columns split the list's client width 25/40/35 percent with integer division;
            // for a width of 1000 that gives 250, 400 and 350.
            columnHeader1Name.Width = listViewFavs.ClientSize.Width * 25 / 100;
            columnHeader2Cmd.Width = listViewFavs.ClientSize.Width * 40 / 100;
            columnHeader3Refs.Width = listViewFavs.ClientSize.Width * 35 / 100;

            // Runs the selection handler with no selection yet, so the five action buttons start
            // disabled; the handler ignores its arguments.
            listViewFavs_SelectedIndexChanged(null, null);

            // Escape clicks the OK button, so it goes through CloseButton_Click and its save as
            // well.
            this.CancelButton = closeButton;
        }

        /// <summary>
        /// Row i is built from list entry i, which keeps SelectedIndices usable as list indices in
        /// every handler.
        /// </summary>
        public void SetDataListView()
        {
            listViewFavs.Items.Clear();
            for (int i = 0; i < recentDataCollection.Count; i++)
            {
                ListViewItem item = new ListViewItem(recentDataCollection[i].Name);

                string menuLabel = recentDataCollection[i].MenuLabel;
                // Entries without a label fall back to a key built from the menu id; MenuId 12
                // gives ui.menuitem.id.12.label.
                if (string.IsNullOrEmpty(menuLabel))
                {
                    menuLabel = string.Format("ui.menuitem.id.{0}.label", recentDataCollection[i].MenuId);
                }
                // Leading and trailing dots are trimmed from the localized label, so "Run..." is
                // shown as "Run".
                item.SubItems.Add(LocalizationHelper.GetLocalizedString(menuLabel).Trim('.'));
                item.SubItems.Add(recentDataCollection[i].GetDataInputVariablesRefs(false));
                listViewFavs.Items.Add(item);
            }
        }

        void DeleteButton_Click(object sender, EventArgs e)
        {
            if (listViewFavs.SelectedItems.Count > 0)
            {
                // The confirmation's title is the selected favorite's name.
                DialogResult dialogResult = MessageBox.Show(LocalizationHelper.__("ui.menu.favorites.msg.confirmremoval"), listViewFavs.SelectedItems[0].Text, MessageBoxButtons.YesNo);
                if (dialogResult == DialogResult.Yes)
                {
                    // Only the first selected row is removed; its row index equals its list index.
                    int position = listViewFavs.SelectedIndices[0];
                    recentDataCollection.RemoveAt(position);
                    SetDataListView();
                }
            }
        }

        void DownButton_Click(object sender, EventArgs e)
        {
            if (listViewFavs.SelectedItems.Count > 0)
            {
                int position = listViewFavs.SelectedIndices[0];
                int newPosition = position + 1;
                // The last row cannot move down: with 5 entries, position 4 gives 5, which equals
                // Count.
                if (newPosition == recentDataCollection.Count)
                {
                    return;
                }

                // Swaps the two entries in the list, then rebuilds the rows from it.
                RecentData recentData1 = recentDataCollection[position];
                RecentData recentData2 = recentDataCollection[newPosition];
                recentDataCollection[position] = recentData2;
                recentDataCollection[newPosition] = recentData1;

                SetDataListView();
                // Focuses the list and reselects the moved row, so it stays highlighted and
                // repeated clicks keep moving the same entry.
                listViewFavs.Focus();
                listViewFavs.Items[newPosition].Selected = true;
            }
        }

        void UpButton_Click(object sender, EventArgs e)
        {
            if (listViewFavs.SelectedItems.Count > 0)
            {
                int position = listViewFavs.SelectedIndices[0];
                int newPosition = position - 1;
                // The first row cannot move up.
                if (newPosition < 0)
                {
                    return;
                }

                RecentData recentData1 = recentDataCollection[position];
                RecentData recentData2 = recentDataCollection[newPosition];
                recentDataCollection[position] = recentData2;
                recentDataCollection[newPosition] = recentData1;

                SetDataListView();
                listViewFavs.Focus();
                listViewFavs.Items[newPosition].Selected = true;
            }
        }

        void CloseButton_Click(object sender, EventArgs e)
        {
            // Writes the changes made in this dialog to storage and refreshes the recent listings
            // before closing.
            RecentDataStorage.Instance.Save(true);
            StatPlusApp.Application.UpdateRecent(true);

            Close();
        }

        void RenameButton_Click(object sender, EventArgs e)
        {
            if (listViewFavs.SelectedItems.Count > 0)
            {
                // Turns on in-place editing for the selected row; the new text is validated and
                // stored in listViewFavs_AfterLabelEdit.
                listViewFavs.LabelEdit = true;
                listViewFavs.SelectedItems[0].BeginEdit();
            }
        }

        void RecallButton_Click(object sender, EventArgs e)
        {
            if (listViewFavs.SelectedItems.Count > 0)
            {
                int position = listViewFavs.SelectedIndices[0];

                RecentData recentData = recentDataCollection[position];
                // Runs the chosen favorite, passing the clicked control as sender. The dialog then
                // closes without the save done by CloseButton_Click.
                RecentDataHelper.Click(recentData, sender);
                Close();
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.recallButton = new System.Windows.Forms.Button();
            this.renameButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.upButton = new System.Windows.Forms.Button();
            this.downButton = new System.Windows.Forms.Button();
            this.listViewFavs = new System.Windows.Forms.ListView();
            this.columnHeader1Name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2Cmd = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3Refs = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // recallButton
            // 
            this.recallButton.Location = new System.Drawing.Point(1300, 24);
            this.recallButton.Margin = new System.Windows.Forms.Padding(6);
            this.recallButton.Name = "recallButton";
            this.recallButton.Size = new System.Drawing.Size(200, 46);
            this.recallButton.TabIndex = 0;
            this.recallButton.UseVisualStyleBackColor = true;
            // 
            // renameButton
            // 
            this.renameButton.Location = new System.Drawing.Point(1300, 216);
            this.renameButton.Margin = new System.Windows.Forms.Padding(6);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(200, 46);
            this.renameButton.TabIndex = 1;
            this.renameButton.UseVisualStyleBackColor = true;
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(1300, 274);
            this.deleteButton.Margin = new System.Windows.Forms.Padding(6);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(200, 46);
            this.deleteButton.TabIndex = 2;
            this.deleteButton.UseVisualStyleBackColor = true;
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeButton.Location = new System.Drawing.Point(1300, 350);
            this.closeButton.Margin = new System.Windows.Forms.Padding(6);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(200, 46);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "O&K";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // upButton
            // 
            this.upButton.Location = new System.Drawing.Point(1300, 100);
            this.upButton.Margin = new System.Windows.Forms.Padding(6);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(200, 46);
            this.upButton.TabIndex = 4;
            this.upButton.UseVisualStyleBackColor = true;
            // 
            // downButton
            // 
            this.downButton.Location = new System.Drawing.Point(1300, 158);
            this.downButton.Margin = new System.Windows.Forms.Padding(6);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(200, 46);
            this.downButton.TabIndex = 5;
            this.downButton.UseVisualStyleBackColor = true;
            // 
            // listViewFavs
            // 
            this.listViewFavs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1Name,
            this.columnHeader2Cmd,
            this.columnHeader3Refs});
            this.listViewFavs.FullRowSelect = true;
            this.listViewFavs.GridLines = true;
            this.listViewFavs.LabelEdit = true;
            this.listViewFavs.Location = new System.Drawing.Point(22, 24);
            this.listViewFavs.Margin = new System.Windows.Forms.Padding(6);
            this.listViewFavs.Name = "listViewFavs";
            this.listViewFavs.ShowItemToolTips = true;
            this.listViewFavs.Size = new System.Drawing.Size(1260, 384);
            this.listViewFavs.TabIndex = 6;
            this.listViewFavs.UseCompatibleStateImageBehavior = false;
            this.listViewFavs.View = System.Windows.Forms.View.Details;
            this.listViewFavs.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewFavs_AfterLabelEdit);
            this.listViewFavs.SelectedIndexChanged += new System.EventHandler(this.listViewFavs_SelectedIndexChanged);
            this.listViewFavs.DoubleClick += new System.EventHandler(this.RenameButton_Click);
            this.listViewFavs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewFavs_KeyDown);
            // 
            // OrganizeFavoritesList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1512, 422);
            this.Controls.Add(this.listViewFavs);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.renameButton);
            this.Controls.Add(this.recallButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OrganizeFavoritesList";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

        }

        #endregion

        #region Variables

        private Button recallButton;
        private Button renameButton;
        private Button deleteButton;
        private Button closeButton;
        private Button upButton;
        private Button downButton;
        private ListView listViewFavs;
        private ColumnHeader columnHeader1Name;
        private ColumnHeader columnHeader2Cmd;
        private ColumnHeader columnHeader3Refs;
        /// <summary>
        /// Row indices in listViewFavs map one to one onto this list's indices.
        /// </summary>
        private List<RecentData> recentDataCollection;

        #endregion

        #region Methods and Events

        private void listViewFavs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Run, Rename, Delete, Up and Down follow the selection; OK stays enabled.
            bool enabled = listViewFavs.SelectedItems.Count > 0;
            recallButton.Enabled = renameButton.Enabled = deleteButton.Enabled = downButton.Enabled = upButton.Enabled = enabled;
        }

        private void listViewFavs_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 starts a rename like the Rename button; double-click is wired the same way.
            if (e.KeyData == Keys.F2)
            {
                RenameButton_Click(sender, e);
            }
        }

        private void listViewFavs_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Label is null when the edit is cancelled, so the name is left unchanged.
            if (e.Label == null)
            {
                return;
            }
            string newName = e.Label.ToString();
            // An empty name is rejected: the row keeps its old text and the list is not touched.
            e.CancelEdit = string.IsNullOrEmpty(newName);
            if (!e.CancelEdit)
            {
                // e.Item is the row index, which equals the list index.
                recentDataCollection[e.Item].Name = newName;
            }
        }

        #endregion
    }
    public static class OrganizeFavoritesListHelper
    {
        public static void OrganizeFavorites()
        {
            using (OrganizeFavoritesList organize = new OrganizeFavoritesList())
            {
                // Rows must be filled before the modal show; the using block disposes the form
                // after it closes.
                organize.SetDataListView();
                organize.ShowDialog();
            }
        }
    }
}
