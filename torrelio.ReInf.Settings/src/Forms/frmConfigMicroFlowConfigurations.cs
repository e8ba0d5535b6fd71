/*
 * Lets the user edit a name pattern for each of twelve workflow kinds, working on
 * SearchNamePattern when the type is "send" and on SaveNamePattern for any other type. The
 * constructor copies the caller's list into the text boxes. The radio group switches between
 * default naming, with the boxes locked and empty, and custom naming, with the boxes editable.
 * Save validates, then stores either null for default naming or a fresh list built from the boxes.
 * The caller reads that value through GetResult once the dialog closes. Because every radio change
 * clears all boxes, the index must be set before any box is filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torrelio.MicroFlow.Model.Agent;

namespace torrelio.ReInf.Settings.Forms
{
    public partial class frmConfigMicroFlowConfigurations : Form
    {
        /// <summary>
        /// Starts as the caller's list. Save either sets it to null or replaces it with a new list,
        /// so GetResult's meaning depends on how the dialog ended.
        /// </summary>
        private List<MicroFlowConfiguration> _microFlowConfigurations;

        /// <summary>
        /// Compared with "send" case-sensitively in both the constructor and Save. Any other
        /// string, including null, selects the save-pattern path.
        /// </summary>
        private string _editType;

        /// <summary>
        /// The type chosen here must match the one used on Save, because loading and rebuilding
        /// both branch on _editType.
        /// </summary>
        public frmConfigMicroFlowConfigurations(List<MicroFlowConfiguration> microFlowConfigurations, string type)
        {
            // Must run first, since both fill methods write to controls and may fire the radio
            // group's change handler.
            InitializeComponent();
            _microFlowConfigurations = microFlowConfigurations;
            _editType = type;

            // A null or empty list skips loading, so the form keeps the designer state: every box
            // disabled, green and empty, with no radio item forced.
            if (microFlowConfigurations != null && microFlowConfigurations.Count > 0)
            {
                // Only the exact string "send" loads search patterns. "Send" or any other value
                // falls through to the return path.
                if (_editType == "send") 
                    FillEventsSend();
                else
                    FillEventsReturn(); 
            }
        }

        /// <summary>
        /// Maps kinds 1–8 and 10–13 to the twelve boxes; kind 9 has no box. Each First throws
        /// InvalidOperationException if that kind is missing from the list, and the earliest entry
        /// wins when a kind repeats. If the kind-1 pattern contains "*_1000.", the radio index is
        /// left alone, so the boxes show the stored patterns but stay disabled.
        /// </summary>
        private void FillEventsSend()
        {            
            // A kind-1 search pattern without "*_1000." counts as custom naming. This check runs
            // only for "send". The return path switches the radio group for any non-empty list.
            if (!_microFlowConfigurations.First(x => x.WorkFlowKind == 1).SearchNamePattern.Contains("*_1000."))
            {
                rdGrpNamePattern.SelectedIndex = 1;
            }

            // These assignments must come after the index change, which would otherwise wipe them.
            txtEvent1000.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 1).SearchNamePattern;
            txtEvent1070.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 2).SearchNamePattern;
            txtEvent2010.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 3).SearchNamePattern;
            txtEvent2020.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 4).SearchNamePattern;
            txtEvent2030.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 5).SearchNamePattern;
            txtEvent2040.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 6).SearchNamePattern;
            txtEvent2050.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 7).SearchNamePattern;
            txtEvent2060.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 8).SearchNamePattern;
            // The jump from kind 8 to kind 10 is deliberate here and in every other mapping. Keep
            // the four mappings in step when adding a box.
            txtEvent2098.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 10).SearchNamePattern;
            txtEvent2099.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 11).SearchNamePattern;
            txtEvent3010.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 12).SearchNamePattern;
            txtEvent9000.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 13).SearchNamePattern;
        }

        /// <summary>
        /// Appends one entry per box in the same kind order that FillEventsSend reads. It relies on
        /// btnSave having already swapped in an empty list; run against the caller's list, it would
        /// append a second entry for each kind.
        /// </summary>
        private void PopulateSendMicroFlowConfigurations()
        {
            // Only the search pattern and the kind are set. An entry built here does not copy the
            // old entry's SaveNamePattern.
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent1000.Text, WorkFlowKind = 1 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent1070.Text, WorkFlowKind = 2 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent2010.Text, WorkFlowKind = 3 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent2020.Text, WorkFlowKind = 4 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent2030.Text, WorkFlowKind = 5 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent2040.Text, WorkFlowKind = 6 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent2050.Text, WorkFlowKind = 7 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent2060.Text, WorkFlowKind = 8 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent2098.Text, WorkFlowKind = 10 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent2099.Text, WorkFlowKind = 11 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent3010.Text, WorkFlowKind = 12 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SearchNamePattern = txtEvent9000.Text, WorkFlowKind = 13 });
        }

        /// <summary>
        /// Unlike the send path, any non-empty list opens in custom mode. The boxes are loaded from
        /// SaveNamePattern, with the same kind mapping and the same First rules as FillEventsSend.
        /// </summary>
        private void FillEventsReturn()
        {
            // Set before filling, since the index change clears all twelve boxes.
            rdGrpNamePattern.SelectedIndex = 1;

            // A missing kind among 1–8 or 10–13 throws here and stops the form from being built.
            txtEvent1000.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 1).SaveNamePattern;
            txtEvent1070.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 2).SaveNamePattern;
            txtEvent2010.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 3).SaveNamePattern;
            txtEvent2020.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 4).SaveNamePattern;
            txtEvent2030.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 5).SaveNamePattern;
            txtEvent2040.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 6).SaveNamePattern;
            txtEvent2050.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 7).SaveNamePattern;
            txtEvent2060.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 8).SaveNamePattern;
            txtEvent2098.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 10).SaveNamePattern;
            txtEvent2099.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 11).SaveNamePattern;
            txtEvent3010.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 12).SaveNamePattern;
            txtEvent9000.Text = _microFlowConfigurations.First(x => x.WorkFlowKind == 13).SaveNamePattern;            
        }

        /// <summary>
        /// Mirror of PopulateSendMicroFlowConfigurations that fills SaveNamePattern instead. Each
        /// new entry leaves its SearchNamePattern unset.
        /// </summary>
        private void PopulateReturnMicroFlowConfigurations()
        {
            // Entry order follows the boxes: kinds 1 to 8, then 10 to 13.
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent1000.Text, WorkFlowKind = 1 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent1070.Text, WorkFlowKind = 2 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent2010.Text, WorkFlowKind = 3 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent2020.Text, WorkFlowKind = 4 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent2030.Text, WorkFlowKind = 5 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent2040.Text, WorkFlowKind = 6 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent2050.Text, WorkFlowKind = 7 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent2060.Text, WorkFlowKind = 8 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent2098.Text, WorkFlowKind = 10 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent2099.Text, WorkFlowKind = 11 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent3010.Text, WorkFlowKind = 12 });
            _microFlowConfigurations.Add(new MicroFlow.Model.Agent.MicroFlowConfiguration() { SaveNamePattern = txtEvent9000.Text, WorkFlowKind = 13 });
        }

        /// <summary>
        /// The button's DialogResult of OK is applied to the form before this handler runs. The
        /// caller sees OK unless this method resets it.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (!ValidateFields())
            {
                // Resetting to None keeps the modal dialog open, so the user can fill the boxes
                // that are marked as required.
                DialogResult = DialogResult.None;
                return;
            }

            // Only index 0 counts as default naming. Any other index, including no selection,
            // builds the custom list from whatever the boxes hold.
            if (rdGrpNamePattern.SelectedIndex == 0)
            {
                // A null result is how default naming reaches the caller through GetResult.
                _microFlowConfigurations = null;
                this.Close();   
            }
            else
            {
                // This replaces the field with a new list, so the list passed to the constructor
                // is never changed. Only GetResult exposes the new entries; the entries of kinds
                // this dialog has no box for are carried over as they were.
                var previous = _microFlowConfigurations;
                _microFlowConfigurations = new List<MicroFlowConfiguration>();

                if (_editType == "send")
                    PopulateSendMicroFlowConfigurations();
                else
                    PopulateReturnMicroFlowConfigurations();

                // Keeps the old entries whose kind the new list lacks. For example, if the old
                // list holds kinds 1–13, only its kind-9 entry is appended after the twelve new
                // ones. Repeated old kind-9 entries are all kept.
                if (previous != null)
                    _microFlowConfigurations.AddRange(previous.Where(p => !_microFlowConfigurations.Any(c => c.WorkFlowKind == p.WorkFlowKind)));

                this.Close();
            }
        }

        /// <summary>
        /// The designer sets this button's DialogResult to Cancel and turns off its validation. The
        /// field is left as the caller's original list, so callers must check DialogResult before
        /// they trust GetResult.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Also drives the red notice below the panel, showing it on failure and hiding it on
        /// success.
        /// </summary>
        private bool ValidateFields()
        {
            // Default naming needs no input, so the boxes it has cleared never block saving.
            if (rdGrpNamePattern.SelectedIndex == 0)
                return true;

            // All twelve boxes must be non-empty. IsNullOrEmpty does not trim, so a box holding
            // only spaces passes.
            if (!string.IsNullOrEmpty(txtEvent1000.Text) && !string.IsNullOrEmpty(txtEvent1070.Text) &&
                !string.IsNullOrEmpty(txtEvent2010.Text) && !string.IsNullOrEmpty(txtEvent2020.Text) &&
                !string.IsNullOrEmpty(txtEvent2030.Text) && !string.IsNullOrEmpty(txtEvent2040.Text) &&
                !string.IsNullOrEmpty(txtEvent2050.Text) && !string.IsNullOrEmpty(txtEvent2060.Text) &&
                !string.IsNullOrEmpty(txtEvent2098.Text) && !string.IsNullOrEmpty(txtEvent2099.Text) &&
                !string.IsNullOrEmpty(txtEvent3010.Text) && !string.IsNullOrEmpty(txtEvent9000.Text))
            {
                lblValidateError.Visible = false;
                return true;
            }

            lblValidateError.Visible = true;
            return false;
        }

        /// <summary>
        /// Returns null after a default-naming save and a new list after a custom save. After
        /// Cancel or a plain close, it returns the list the constructor received.
        /// </summary>
        public List<MicroFlowConfiguration> GetResult()
        {
            return _microFlowConfigurations;
        }

        /// <summary>
        /// Both branches clear all twelve boxes, so switching modes loses whatever was typed. An
        /// index other than 0 or 1 changes nothing.
        /// </summary>
        private void rdGrpNamePattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Brings back the designer look for the boxes: disabled, with the green background
            // (140, 189, 140).
            if (rdGrpNamePattern.SelectedIndex == 0)
            {
                txtEvent1000.Enabled = false;
                txtEvent1070.Enabled = false;
                txtEvent2010.Enabled = false;
                txtEvent2020.Enabled = false;
                txtEvent2030.Enabled = false;
                txtEvent2040.Enabled = false;
                txtEvent2050.Enabled = false;
                txtEvent2060.Enabled = false;
                txtEvent2098.Enabled = false;
                txtEvent2099.Enabled = false;
                txtEvent3010.Enabled = false;
                txtEvent9000.Enabled = false;

                txtEvent1000.Text = "";
                txtEvent1070.Text = "";
                txtEvent2010.Text = "";
                txtEvent2020.Text = "";
                txtEvent2030.Text = "";
                txtEvent2040.Text = "";
                txtEvent2050.Text = "";
                txtEvent2060.Text = "";
                txtEvent2098.Text = "";
                txtEvent2099.Text = "";
                txtEvent3010.Text = "";
                txtEvent9000.Text = "";

                txtEvent1000.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent1070.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent2010.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent2020.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent2030.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent2040.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent2050.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent2060.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent2098.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent2099.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent3010.BackColor = Color.FromArgb(140, 189, 140);
                txtEvent9000.BackColor = Color.FromArgb(140, 189, 140);

            }

            // Makes the boxes editable and switches them to the light yellow (255, 255, 198) that
            // marks them as required input.
            if (rdGrpNamePattern.SelectedIndex == 1)
            {
                txtEvent1000.Enabled = true;
                txtEvent1070.Enabled = true;
                txtEvent2010.Enabled = true;
                txtEvent2020.Enabled = true;
                txtEvent2030.Enabled = true;
                txtEvent2040.Enabled = true;
                txtEvent2050.Enabled = true;
                txtEvent2060.Enabled = true;
                txtEvent2098.Enabled = true;
                txtEvent2099.Enabled = true;
                txtEvent3010.Enabled = true;
                txtEvent9000.Enabled = true;

                txtEvent1000.Text = "";
                txtEvent1070.Text = "";
                txtEvent2010.Text = "";
                txtEvent2020.Text = "";
                txtEvent2030.Text = "";
                txtEvent2040.Text = "";
                txtEvent2050.Text = "";
                txtEvent2060.Text = "";
                txtEvent2098.Text = "";
                txtEvent2099.Text = "";
                txtEvent3010.Text = "";
                txtEvent9000.Text = "";

                txtEvent1000.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent1070.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent2010.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent2020.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent2030.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent2040.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent2050.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent2060.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent2098.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent2099.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent3010.BackColor = Color.FromArgb(255, 255, 198);
                txtEvent9000.BackColor = Color.FromArgb(255, 255, 198);
            }
        }
    }
}
