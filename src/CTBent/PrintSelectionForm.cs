using System.Windows.Forms;

namespace CTBent
{
    public partial class PrintSelectionForm : Form
    {
        /// <summary>
        /// Stays null until the caller sets _PrintSelection; updateThisTable dereferences it, so it
        /// must be assigned before setupInitWindow.
        /// </summary>
        private ValneTia.PrintSelection m_PrintSelection = null;
        public ValneTia.PrintSelection _PrintSelection
        {
            set { m_PrintSelection = value; }
            get { return m_PrintSelection; }
        }

        public PrintSelectionForm()
        {
            InitializeComponent();
        }

        public void setupInitWindow()
        {
            updateThisTable();
        }
        /// <summary>
        /// Rows are rebuilt in model order, so a grid row index is the print item index passed to
        /// reversePrintItem.
        /// </summary>
        private void updateThisTable()
        {
            this.dataGridView1.Rows.Clear();
            int itemCount = this.m_PrintSelection.getPrintItemNumber();
            for (int i = 0; i < itemCount; i++)
            {
                this.dataGridView1.Rows.Add(this.m_PrintSelection.getPrintItemName(i), this.m_PrintSelection.getIfPrintThisItem(i));
            }
        }

        /// <summary>
        /// Column 1 is the checkbox column, so only clicks on its rows flip an item; the grid is then
        /// rebuilt from the model rather than trusting the cell's own checked state.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1 && e.RowIndex >= 0)
            {
                this.m_PrintSelection.reversePrintItem(e.RowIndex);
                this.updateThisTable();
            }
        }
    }
}
