using System;
using System.Collections.Generic;
using System.Linq;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    public class AddParameter
    {
        public AddParameterType InternalType { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Indexed by a type it gives the first parameter of that type, or one with no value.
    /// </summary>
    public class AddParameters : List<AddParameter>
    {
        public AddParameter this[AddParameterType index] =>
            this.FirstOrDefault(x => x.InternalType == index) ?? new AddParameter { InternalType = index };

        internal void Add(AddParameterType type, string value)
        {
            if (!string.IsNullOrEmpty(value))
                Add(new AddParameter { InternalType = type, Value = value });
        }
    }

    /// <summary>
    /// One entry of a requirement for the goods. Obligatory means the entry applies to the
    /// document: it names no countries, or the document's country is among them, or no country is
    /// known. ApplyCountriesNote says in words which countries the entry is for.
    /// </summary>
    public class Requirement
    {
        public AddParameters AddParameters { get; } = new AddParameters();
        public string Note { get; set; }
        public string ApplyCountries { get; set; } = string.Empty;
        public string ApplyCountriesNote { get; set; }
        public RegulatoryDoc RegulatoryDoc { get; set; } = new RegulatoryDoc();
        public bool Obligatory { get; set; }
        public DateTime BeginDate { get; set; }
    }

    /// <summary>
    /// The entries of one requirement type for a good.
    /// </summary>
    public class CustomsRequirement
    {
        public RequirementType InternalType { get; set; }
        public List<Requirement> Requirements { get; } = new List<Requirement>();

        /// <summary>
        /// No entry applies; with checkNote, also no entry carries a condition.
        /// </summary>
        public bool Empty(bool checkNote) => checkNote ? EmptyNote() : !Requirements.Any(x => x.Obligatory);

        public bool EmptyNote() => !Requirements.Any(x => x.Obligatory || !string.IsNullOrEmpty(x.Note));

        /// <summary>
        /// The entry that applies to the document, or the first one.
        /// </summary>
        public Requirement TaxedItem => Requirements.FirstOrDefault(x => x.Obligatory) ?? Requirements.FirstOrDefault();
    }

    /// <summary>
    /// Indexed by a type it gives the requirement of that type, or a detached empty one.
    /// </summary>
    public class CustomsRequirements : List<CustomsRequirement>
    {
        public CustomsRequirement this[RequirementType index] =>
            this.FirstOrDefault(x => x.InternalType == index) ?? new CustomsRequirement { InternalType = index };

        internal CustomsRequirement GetOrAdd(RequirementType type)
        {
            var result = this.FirstOrDefault(x => x.InternalType == type);
            if (result == null)
            {
                result = new CustomsRequirement { InternalType = type };
                Add(result);
            }
            return result;
        }
    }
}
