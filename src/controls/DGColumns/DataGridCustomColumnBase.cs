namespace BriviMex.classes.controls.DGColumns
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a <see cref="DataGridColumnStyle"/> that hosts a control in the cell being edited. 
    /// </summary>
    public abstract class DataGridCustomColumnBase : DataGridTextBoxColumn
    {
        private Control hostedControl;

        /// <summary>
        /// Gets the control that is hosted by this column, created once by <see cref="CreateHostedControl"/>. 
        /// </summary>
        public Control HostedControl
        {
            get
            {
                if (this.hostedControl == null)
                {
                    this.hostedControl = this.CreateHostedControl();
                    this.hostedControl.Visible = false;
                }
                return this.hostedControl;
            }
        }

        private PropertyInfo BoundProperty
        {
            get { return this.HostedControl.GetType().GetProperty(this.GetBoundPropertyName()); }
        }

        /// <summary>
        /// Returns the name of value property that is bound to column for edit.
        /// </summary>
        /// <returns>The name of value property that is bound to column for edit.</returns>
        protected abstract string GetBoundPropertyName();

        /// <summary>
        /// Creates a new instance of the control hosted by the column. 
        /// </summary>
        /// <returns>A new instance of the control hosted by the column.</returns>
        protected abstract Control CreateHostedControl();

        /// <summary>
        /// Adds the hosted control to the grid that the column joins.
        /// </summary>
        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);
            if (value != null && !value.Controls.Contains(this.HostedControl))
            {
                value.Controls.Add(this.HostedControl);
            }
        }

        /// <summary>
        /// Shows the hosted control over the cell, holding the cell's value.
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
            object value = this.GetColumnValueAtRow(source, rowNum);
            if (value != DBNull.Value)
            {
                this.BoundProperty.SetValue(this.HostedControl, value, null);
            }
            this.HostedControl.Bounds = bounds;
            this.HostedControl.Visible = true;
            this.HostedControl.Focus();
        }

        /// <summary>
        /// Writes the hosted control's value into the row being edited and hides the control.
        /// </summary>
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            if (this.HostedControl.Visible)
            {
                this.SetColumnValueAtRow(dataSource, rowNum, this.BoundProperty.GetValue(this.HostedControl, null));
                this.HostedControl.Visible = false;
            }
            return true;
        }

        /// <summary>
        /// Hides the hosted control without writing its value.
        /// </summary>
        protected override void Abort(int rowNum)
        {
            this.HostedControl.Visible = false;
        }
    }
}
