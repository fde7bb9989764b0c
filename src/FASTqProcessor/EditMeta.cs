/*
 * Shows a metadata table in a grid for editing and, on Save, writes it to the mapping file as
 * tab-separated text. The caller sets dtMetaData and MappingFileName before the form loads. Both
 * buttons close the form.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace FASTqProcessor
{
    public partial class EditMeta : Form
    {
        public DataTable dtMetaData;
        public string MappingFileName;

        public EditMeta()
        {
            InitializeComponent();
        }

        private void EditMeta_Load(object sender, EventArgs e)
        {
            dgvMetaData.DataSource = dtMetaData;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (dtMetaData != null && !string.IsNullOrEmpty(MappingFileName))
            {
                // Commits the cell and row still being edited, so their values reach the table
                // before it is written.
                dgvMetaData.EndEdit();
                BindingContext[dtMetaData].EndCurrentEdit();
                using (StreamWriter sw = new StreamWriter(MappingFileName))
                {
                    sw.NewLine = "\n";
                    string[] names = new string[dtMetaData.Columns.Count];
                    for (int i = 0; i < names.Length; i++)
                    {
                        names[i] = dtMetaData.Columns[i].ColumnName;
                    }
                    sw.WriteLine(string.Join("\t", names));
                    foreach (DataRow r in dtMetaData.Rows)
                    {
                        // Deleted rows stay in Rows until changes are accepted, and reading their
                        // values throws, so they are skipped.
                        if (r.RowState != DataRowState.Deleted)
                        {
                            sw.WriteLine(string.Join("\t", r.ItemArray));
                        }
                    }
                }
            }
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
