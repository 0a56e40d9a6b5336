using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BoatCaptainMap
{
    public partial class ReadingsForm : Form
    {
        /// <summary>
        /// Replaced in Load by the populated set; the empty one only covers the time before Load
        /// runs.
        /// </summary>
        private DataSet m_pDataset;
        /// <summary>
        /// The readings to show, one row each in the table's column order.
        /// </summary>
        public System.Collections.Generic.List<object[]> m_readings = new System.Collections.Generic.List<object[]>();

        public ReadingsForm()
        {
            InitializeComponent();

            m_pDataset = new DataSet();
        }

        /// <summary>
        /// Binding must come before DefineDataGridView, because its column lookups by name only
        /// find the columns the grid generates from the bound table.
        /// </summary>
        private void ReadingsForm_Load(object sender, EventArgs e)
        {
            m_pDataset =
                CreateDataSet();
            foreach (object[] reading in m_readings)
                m_pDataset.Tables[0].Rows.Add(reading);

            // Table 0 is the only table CreateDataSet adds, ReadingsTable.
            m_cReadingsDataGridView.DataSource =
                m_pDataset.Tables[0];

            // Define layout and behavior of DataGridView
            DefineDataGridView();
        }

        private void m_cExportButton_Click(object sender, EventArgs e)
        {
            string sCaption;

            sCaption = "Are you sure you want to export the displayed data points to the Windows clipboard?";
            System.Windows.MessageBoxResult iAnswer = System.Windows.MessageBox.Show(sCaption, "Export Readings",
                           System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);

            if (iAnswer == System.Windows.MessageBoxResult.Yes)
            {
                // Set before GetClipboardContent so the copied block has no header row; every
                // displayed cell is selected, since only the selected cells are copied.
                m_cReadingsDataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
                m_cReadingsDataGridView.SelectAll();
                DataObject dataObj = m_cReadingsDataGridView.GetClipboardContent();
                // GetClipboardContent returns null when the table is empty, and the clipboard is
                // then left unchanged.
                if (dataObj != null)
                    Clipboard.SetDataObject(dataObj);
            }
        }

        private void m_cCloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Creates a dataset with a table to hold readings data.
        /// </summary>
        /// <returns>DataSet</returns>
        private DataSet
            CreateDataSet()
        {
            // Create an empty DataSet.
            DataSet aDataset = new DataSet();

            // Add the data table to the DataSet.
            aDataset.Tables.Add(
                CreateReadingsTable());

            // Return the populated dataSet.
            return aDataset;
        }

        /// <summary>
        /// This function creates a table that will hold the readings data
        /// </summary>
        private DataTable CreateReadingsTable()
        {
            // The order the columns are added below is the order they appear in the grid and in
            // copied text.
            string sTableName = "ReadingsTable";

            // Create a new DataTable.
            DataTable aTable = new DataTable(sTableName);

            // Create new DataColumn, set DataType to String and ColumnName to Date
            DataColumn aColumn = new DataColumn("Date", System.Type.GetType("System.String"));
            aTable.Columns.Add(aColumn);

            // Time column
            aColumn = new DataColumn("Time", System.Type.GetType("System.String"));
            aTable.Columns.Add(aColumn);

            // Sensor type column
            aColumn = new DataColumn("Sensor", System.Type.GetType("System.String"));
            aTable.Columns.Add(aColumn);

            // Reading column
            aColumn = new DataColumn("Reading", System.Type.GetType("System.String"));
            aTable.Columns.Add(aColumn);

            // Latitude column
            aColumn = new DataColumn("Latitude", System.Type.GetType("System.Decimal"));
            // Latitude, Longitude and SOG are Decimal and COG is Int32, so values stored there
            // must convert to those types; Date, Time, Sensor and Reading take any text.
            aTable.Columns.Add(aColumn);

            // Longitude column
            aColumn = new DataColumn("Longitude", System.Type.GetType("System.Decimal"));
            aTable.Columns.Add(aColumn);

            // Speed Over Ground
            aColumn = new DataColumn("SOG", System.Type.GetType("System.Decimal"));
            aTable.Columns.Add(aColumn);

            // Course Over Ground
            aColumn = new DataColumn("COG", System.Type.GetType("System.Int32"));
            aTable.Columns.Add(aColumn);

            // Return the new DataTable.
            return
                    aTable;
        }

        /// <summary>
        /// Each column name used here must match one added in CreateReadingsTable exactly, or the
        /// lookup returns null and setting its style throws.
        /// </summary>
        private void DefineDataGridView()
        {
            // Change header fonts
            m_cReadingsDataGridView.ColumnHeadersDefaultCellStyle.Font =
                new Font(m_cReadingsDataGridView.Font, FontStyle.Bold);

            // RowTemplate affects only rows created afterwards; the table is still empty here, so
            // every row gets the 30-pixel height.
            m_cReadingsDataGridView.ColumnHeadersDefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // Set row heights
            m_cReadingsDataGridView.RowTemplate.Height = 30;

            // Center justify the sensor column
            m_cReadingsDataGridView.Columns["Sensor"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // Center justify the reading column
            m_cReadingsDataGridView.Columns["Reading"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // Center justify the date column
            m_cReadingsDataGridView.Columns["Date"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // Center justify the time column
            m_cReadingsDataGridView.Columns["Time"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // Center justify the latitude column
            m_cReadingsDataGridView.Columns["Latitude"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // Center justify the longitude column
            m_cReadingsDataGridView.Columns["Longitude"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // Center justify the SOG column
            m_cReadingsDataGridView.Columns["SOG"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;

            // Center justify the COG column
            m_cReadingsDataGridView.Columns["COG"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;


            // Automatically size the cell width based on the width of the header text
            m_cReadingsDataGridView.AutoSizeColumnsMode =
                DataGridViewAutoSizeColumnsMode.AllCells;
        }
    }
}
