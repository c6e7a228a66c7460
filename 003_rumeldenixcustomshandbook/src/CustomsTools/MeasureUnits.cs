using System.Collections.Generic;
using System.Linq;
using Android.Widget;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    /// <summary>
    /// A quantity the calculator asks for: the unit, its name, the value entered and the field
    /// it is entered in.
    /// </summary>
    public class MeasureUnit
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
        public EditText Control { get; set; }
    }

    /// <summary>
    /// Indexed by a unit code it gives the quantity in that unit, or null.
    /// </summary>
    public class MeasureUnits : List<MeasureUnit>
    {
        public MeasureUnit this[string code] => this.FirstOrDefault(x => x.Code == code);
    }
}
