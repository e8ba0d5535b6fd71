/*
 * Shows the users in a grid and, beside it, a checked list of every owner, with the owners the
 * selected user may see checked. Grid rows map by index to _users and check list items to _owners,
 * in the order they were added. Edits to name, e-mail or owner checks write straight into the
 * ReinfUserVO objects of the shared list, and MarkChanged records each edit for the main form.
 * GetUserList returns that same list. The _loading flag stops the handlers from treating the
 * control's own updates as user edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torrelio.MicroFlow.Model.Config;
using torrelio.ReInf.Settings.Forms;
using torrelio.ReInf.Settings.Model;
using torrelio.ReInf.Settings.Utility;

namespace torrelio.ReInf.Settings.UserControls
{
    /// <summary>
    /// Lista de usuarios do portal (nome e e-mail editaveis na grid) com os owners que cada um pode
    /// ver. Cada alteracao marca o usuario para a API (NEW_USER continua novo; os demais passam a
    /// UPDATE_USER) e habilita o Salvar da tela principal.
    /// </summary>
    public class ucUsers : UserControl
    {
        private readonly List<Owner> _owners;
        private readonly List<ReinfUserVO> _users;
        private readonly MainForm _mainForm;
        private readonly DataGridView grdUsers = new DataGridView();
        private readonly CheckedListBox chkLstOwners = new CheckedListBox();
        /// <summary>
        /// True while LoadGrid or ShowOwners fill the controls. SetItemChecked raises ItemCheck, so
        /// without this flag every selection change would mark the user as edited.
        /// </summary>
        private bool _loading;

        public bool HasChanges { get; set; }

        public ucUsers(List<Owner> owners, List<ReinfUserVO> users, string connectionString, MainForm mainForm)
        {
            _owners = owners;
            _users = users ?? new List<ReinfUserVO>();
            _mainForm = mainForm;

            Size = new Size(1200, 560);
            grdUsers.Location = new Point(10, 10);
            grdUsers.Size = new Size(760, 540);
            grdUsers.AllowUserToAddRows = false;
            grdUsers.AllowUserToDeleteRows = false;
            grdUsers.RowHeadersVisible = false;
            grdUsers.MultiSelect = false;
            grdUsers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DataGridHelper.CreateColumn("ID", typeof(string), 60, grdUsers);
            DataGridHelper.CreateColumn("Nome", typeof(string), 300, grdUsers);
            DataGridHelper.CreateColumn("E-mail", typeof(string), 380, grdUsers);
            grdUsers.Columns[0].ReadOnly = true;
            DataGridHelper.SetDefaultDataGridViewAppearance(grdUsers);
            grdUsers.SelectionChanged += grdUsers_SelectionChanged;
            grdUsers.CellValueChanged += grdUsers_CellValueChanged;

            var lblOwners = new Label { Text = "Owners permitidos", AutoSize = true, Location = new Point(790, 10) };
            chkLstOwners.Location = new Point(790, 30);
            chkLstOwners.Size = new Size(400, 520);
            chkLstOwners.CheckOnClick = true;
            chkLstOwners.Items.AddRange(_owners.Select(o => (object)string.Format("{0} - {1}", o.Name, o.Description)).ToArray());
            chkLstOwners.ItemCheck += chkLstOwners_ItemCheck;

            Controls.Add(grdUsers);
            Controls.Add(lblOwners);
            Controls.Add(chkLstOwners);
            LoadGrid();
        }

        private void LoadGrid()
        {
            _loading = true;
            grdUsers.Rows.Clear();
            foreach (var user in _users)
                grdUsers.Rows.Add(user.UserId == 0 ? "novo" : user.UserId.ToString(), user.Name, user.Email);
            _loading = false;
            ShowOwners();
        }

        private ReinfUserVO SelectedUser
        {
            // The row index doubles as the list index. This holds because rows are added in list
            // order and the user can neither add nor delete rows. The result is null when no row
            // is selected.
            get { return grdUsers.CurrentRow == null || grdUsers.CurrentRow.Index >= _users.Count ? null : _users[grdUsers.CurrentRow.Index]; }
        }

        private void ShowOwners()
        {
            _loading = true;
            var user = SelectedUser;
            for (var i = 0; i < _owners.Count; i++)
                chkLstOwners.SetItemChecked(i, user != null && user.Owners != null && user.Owners.Any(o => o.Name == _owners[i].Name));
            chkLstOwners.Enabled = user != null;
            _loading = false;
        }

        private void grdUsers_SelectionChanged(object sender, EventArgs e)
        {
            if (!_loading)
                ShowOwners();
        }

        private void grdUsers_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading || e.RowIndex < 0)
                return;

            // The header row (-1) was skipped above, and column 0 is read-only, so only Nome (1)
            // and E-mail (2) edits reach this point.
            var user = _users[e.RowIndex];
            var value = Convert.ToString(grdUsers.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            if (e.ColumnIndex == 1)
                user.Name = value;
            else if (e.ColumnIndex == 2)
                user.Email = value;
            MarkChanged(user);
        }

        private void chkLstOwners_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var user = SelectedUser;
            if (_loading || user == null)
                return;

            if (user.Owners == null)
                user.Owners = new List<Owner>();
            // ItemCheck fires before the item's state changes, so e.NewValue holds the new state.
            // Removing by Name first, then adding only when checked, keeps each owner at most once
            // in the user's list.
            var owner = _owners[e.Index];
            user.Owners.RemoveAll(o => o.Name == owner.Name);
            if (e.NewValue == CheckState.Checked)
                user.Owners.Add(owner);
            MarkChanged(user);
        }

        private void MarkChanged(ReinfUserVO user)
        {
            // A user still marked NEW_USER stays new, so it is created rather than updated; any
            // other user becomes UPDATE_USER. Either way the main form's save button is enabled.
            if (user.ActionType != UserActionType.NEW_USER)
                user.ActionType = UserActionType.UPDATE_USER;
            HasChanges = true;
            _mainForm.btnSaveUser.Enabled = true;
        }

        /// <summary>
        /// Acrescenta o usuario criado no dialogo e o seleciona, para marcar os owners dele.
        /// </summary>
        public void SaveUser(ReinfUserVO user)
        {
            _users.Add(user);
            LoadGrid();
            grdUsers.CurrentCell = grdUsers.Rows[grdUsers.Rows.Count - 1].Cells[1];
            ShowOwners();
            MarkChanged(user);
        }

        public List<ReinfUserVO> GetUserList()
        {
            return _users;
        }
    }
}
