/*
 * Data holders for personal-use goods reference rows, chained through integer fk_ fields: a group
 * points to a category, a goods item to a group, and a price row to a goods item and a customs
 * document.
 */
using ru.meldenix.customs.handbook.Utils;
using System;

namespace ru.meldenix.customs.handbook.Models
{
    #region Описания для выбранных перемещений физических лиц
    public class PersonalUseQualifierModel : BaseQualifierModel
    {
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
    }

    public class PersonalUseGroupsQualifierModel : PersonalUseQualifierModel
    {
        public int fk_PersonalUseCategories { get; set; }
    }

    public class PersonalUseGoodsQualifierModel : PersonalUseQualifierModel
    {
        public string GoodsName { get; set; }
        public TransitionSignTypes TransitionSign { get; set; }
        public int fk_PersonalUseGroups { get; set; }
    }

    /// <summary>
    /// Derives from the group model rather than the goods model, so a price row also carries
    /// fk_PersonalUseCategories along with the shared BeginDate and EndDate.
    /// </summary>
    public class PersonalUsePriceQualifierModel : PersonalUseGroupsQualifierModel
    {
        public double StartPoint { get; set; }
        public string PointSign { get; set; }
        /// <summary>
        /// Each Alt property pairs with the main property of the same name, giving a second
        /// threshold, rate, sign and unit.
        /// </summary>
        public double AltStartPoint { get; set; }
        public string AltPointSign { get; set; }
        public double EndPoint { get; set; }
        public double Rate { get; set; }
        public string RateSign { get; set; }
        public string MeasureUnitCode { get; set; }
        public double AltRate { get; set; }
        public string AltRateSign { get; set; }
        public string AltMeasureUnitCode { get; set; }
        public string AggregatePayTnvedCode { get; set; }
        public int fk_PersonalUseGoods { get; set; }
        public int fk_CustomsDocuments { get; set; }
    }

    #endregion

}
