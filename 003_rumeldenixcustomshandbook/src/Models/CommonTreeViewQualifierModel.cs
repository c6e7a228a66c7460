
/*
 * Tree-node models for several classifier trees, sharing a child flag, index, title, an enum-typed
 * level and an emptiness test. Each subclass keeps its level in a field of its own enum type and
 * casts on assignment, and most of them print as title followed by name.
 */
namespace ru.meldenix.customs.handbook.Models
{
    public abstract class CommonTreeViewQualifierModel : BaseQualifierModel
    {
        public bool HasChild { get; set; }
        /// <summary>
        /// Typed as System.Enum so shared code can read the level of any tree; setting a value of
        /// another enum type makes the subclass setter throw InvalidCastException.
        /// </summary>
        public abstract System.Enum Level { get; set; }
        public string Index { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// A node is empty only when both Title and Name are null or empty; overrides make the test
        /// stricter by also requiring their own text field to be empty.
        /// </summary>
        public virtual bool IsEmpty()
        {
            return string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Name);
        }
    }

    public class TnvedTreeViewQualifierModel : CommonTreeViewQualifierModel
    {
        private TnvedLevel _level;

        public override System.Enum Level { get => _level; set => _level = (TnvedLevel)value; }
        public string LongName { get; set; }
        public string MeasureUnitCode { get; set; }
        public System.DateTime BeginDate { get; set; }

        public override bool IsEmpty()
        {
            return base.IsEmpty() && string.IsNullOrEmpty(LongName);
        }

        public override string ToString()
        {
            return Title + " " + Name;
        }
    }

    /// <summary>
    /// Adds only EndDate and inherits level handling, the emptiness test and formatting unchanged.
    /// </summary>
    public class TnvedTreeViewQualifierHistoryModel : TnvedTreeViewQualifierModel
    {
        public System.DateTime EndDate { get; set; }
    }

    public class CustomTreeViewQualifierModel : CommonTreeViewQualifierModel
    {
        private CustomLevel _level;

        public override System.Enum Level { get => _level; set => _level = (CustomLevel)value; }
        public string Address { get; set; }
        public System.DateTime BeginDate { get; set; }

        public override bool IsEmpty()
        {
            return base.IsEmpty() && string.IsNullOrEmpty(Address);
        }

        public override string ToString()
        {
            return Title + " " + Name;
        }
    }

    public class OkpD2TreeViewQualifierModel : CommonTreeViewQualifierModel
    {
        private OkpD2Level _level;

        public override System.Enum Level { get => _level; set => _level = (OkpD2Level)value; }
        public string Note { get; set; }
        public string TnvedCodes { get; set; }

        public override string ToString()
        {
            // Unlike the other trees, appends TnvedCodes after title and name.
            return $"{Title} {Name} {TnvedCodes}";
        }
    }

    /// <summary>
    /// Does not override IsEmpty, so CheckNumber plays no part in the emptiness test.
    /// </summary>
    public class OkpTreeViewQualifierModel : CommonTreeViewQualifierModel
    {
        private OkpLevel _level;

        public override System.Enum Level { get => _level; set => _level = (OkpLevel)value; }
        public int CheckNumber { get; set; }

        public override string ToString()
        {
            return Title + " " + Name;
        }
    }

    public class ApuTreeViewQualifierModel : CommonTreeViewQualifierModel
    {
        private GlossaryLevel _level;

        public override System.Enum Level { get => _level; set => _level = (GlossaryLevel)value; }
        public string DetailName { get; set; }
        public string SearchName { get; set; }

        public override string ToString()
        {
            return Title + " " + Name;
        }
    }

}
