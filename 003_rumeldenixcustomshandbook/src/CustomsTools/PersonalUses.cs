using System.Collections.Generic;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// One level of the personal-use goods choice (category, group, goods, price): its entries
    /// and the id of the entry chosen.
    /// </summary>
    public class PersonalUses
    {
        public List<PersonalUseQualifierModel> PersonalUse { get; set; } = new List<PersonalUseQualifierModel>();
        public int ValidId { get; set; }

        /// <summary>The position of the chosen entry, -1 when none is chosen.</summary>
        public int ValidIndex => PersonalUse.FindIndex(x => x._id == ValidId);
    }
}
