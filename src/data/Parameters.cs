/*
 * Holds the ordered values that MSCE_DAL puts into the {0}, {1} placeholders.
 */
namespace BriviMex.classes.data
{
    class Parameters
    {
        public object[] Values { get; private set; }

        public Parameters(object[] values)
        {
            Values = values;
        }
    }
}
