namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    partial class PatientDetailEmployers
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Grid = new Norvavo.Superbill.Windows.UI.Controls.PagingGrid();
            this.MoveUp = new System.Windows.Forms.Button();
            this.MoveDown = new System.Windows.Forms.Button();
            this.Add = new System.Windows.Forms.Button();
            this.Remove = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            // Grid
            //
            this.Grid.DataSource = null;
            this.Grid.EndIndex = 0;
            this.Grid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.Solid;
            this.Grid.Location = new System.Drawing.Point(16, 24);
            this.Grid.Name = "Grid";
            this.Grid.PagerVisible = false;
            this.Grid.ReadOnly = true;
            this.Grid.Size = new System.Drawing.Size(496, 400);
            this.Grid.StartIndex = 0;
            this.Grid.TabIndex = 0;
            this.Grid.TotalCount = 0;
            //
            // MoveUp
            //
            this.MoveUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MoveUp.Location = new System.Drawing.Point(528, 24);
            this.MoveUp.Name = "MoveUp";
            this.MoveUp.Size = new System.Drawing.Size(112, 23);
            this.MoveUp.TabIndex = 1;
            this.MoveUp.Text = "Move Up";
            //
            // MoveDown
            //
            this.MoveDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MoveDown.Location = new System.Drawing.Point(528, 56);
            this.MoveDown.Name = "MoveDown";
            this.MoveDown.Size = new System.Drawing.Size(112, 23);
            this.MoveDown.TabIndex = 2;
            this.MoveDown.Text = "Move Down";
            //
            // Add
            //
            this.Add.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Add.Location = new System.Drawing.Point(528, 104);
            this.Add.Name = "Add";
            this.Add.Size = new System.Drawing.Size(112, 23);
            this.Add.TabIndex = 3;
            this.Add.Text = "Add Employer";
            //
            // Remove
            //
            this.Remove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Remove.Location = new System.Drawing.Point(528, 136);
            this.Remove.Name = "Remove";
            this.Remove.Size = new System.Drawing.Size(112, 23);
            this.Remove.TabIndex = 4;
            this.Remove.Text = "Remove Employer";
            //
            // panel1
            //
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Location = new System.Drawing.Point(528, 88);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(112, 3);
            this.panel1.TabIndex = 5;
            //
            // PatientDetailEmployers
            //
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Remove);
            this.Controls.Add(this.Add);
            this.Controls.Add(this.MoveDown);
            this.Controls.Add(this.MoveUp);
            this.Controls.Add(this.Grid);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PatientDetailEmployers";
            this.Size = new System.Drawing.Size(656, 456);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;

        #endregion

        
    }
}
