using System.Collections.Generic;
using System.Linq;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// The contract being calculated and the goods being edited in its wizard, shared by the
    /// calculator's activity, its pages and the wizard pages; it outlives their recreation.
    /// Arguments holds the wizard's working values by key: the payments by their type, the good
    /// under calculation (ArgsKeys.aaCalcGoods), the personal-use levels (200 plus the level) and
    /// the aggregate payment's code (ArgsKeys.aaAggregateTnvedCode).
    /// </summary>
    public static class ContractBundle
    {
        #region Properties

        public static ContractModel Contract { get; set; }

        public static ContractGoodsModel Goods { get; set; }

        public static ContractGoodsModel PersonalGoods { get; set; }

        public static CustomsPayment CurrentPayment { get; set; }

        public static GenericCustomsDocument CustomsInfoDoc { get; set; }

        public static Dictionary<int, object> Arguments { get; } = new Dictionary<int, object>();

        public static MeasureUnits MeasureUnits { get; } = new MeasureUnits();

        public static Preferences Preferences { get; } = new Preferences();

        public static PersonalUses[] PersonalUses { get; private set; } = NewPersonalUses();

        #endregion

        #region Methods

        public static void ClearBundle()
        {
            Contract = null;
            Goods = null;
            PersonalGoods = null;
            ClearGoodsBundle();
            Arguments.Clear();
        }

        /// <summary>
        /// Clears what the wizard of one good works with. The aggregate payment's code stays: the
        /// goods wizard is handed it and stores it just before it clears the bundle.
        /// </summary>
        public static void ClearGoodsBundle()
        {
            foreach (var key in Arguments.Keys.Where(k => k != ContractBaseFragment.ArgsKeys.aaAggregateTnvedCode).ToList())
                Arguments.Remove(key);
            MeasureUnits.Clear();
            Preferences.Clear();
            CurrentPayment = null;
            CustomsInfoDoc = null;
            PersonalUses = NewPersonalUses();
        }

        private static PersonalUses[] NewPersonalUses() =>
            Enumerable.Range(0, (int)PersonalNsiTableTypes.ttCount).Select(x => new PersonalUses()).ToArray();

        #endregion
    }
}
