namespace BriviMex.classes.controls.DGColumns
{
    using System.Windows.Forms;

    /// <summary>
    /// Represents a <see cref="DataGridCustomColumnBase"/> that hosts a <see cref="System.Windows.Forms.DateTimePicker"/> control. 
    /// </summary>
    public class DataGridCustomDateTimePickerColumn : DataGridCustomColumnBase
    {
        /// <summary>
        /// Gets a value indicating the <see cref="System.Windows.Forms.DateTimePicker"/> that is hosted by this column. 
        /// </summary>
        public virtual DateTimePicker DateTimePicker
        {
            // Returns null if the hosted control is not a DateTimePicker.
            get { return this.HostedControl as DateTimePicker; }
        }

        /// <summary>
        /// Returns the name of value property that is bound to column for edit.
        /// </summary>
        /// <returns>The name of value property that is bound to column for edit.</returns>
        protected override string GetBoundPropertyName()
        {
            // Binds the picker's DateTime Value property for editing.
            return "Value";
        }

        /// <summary>
        /// Creates a new instance of DateTimePicker for hosting by the column. 
        /// </summary>
        /// <returns>A new instance of <see cref="System.Windows.Forms.DateTimePicker"/> for hosting by the column.</returns>
        protected override Control CreateHostedControl()
        {
            // Short format shows only the date, not the time.
            return new DateTimePicker()
            {
                Format = DateTimePickerFormat.Short
            };
        }
    }
}
