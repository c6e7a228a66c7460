/*
 * Declares the row shapes read from the reference data: a goods code range with its row id, a
 * name, and an explanation keyed by id. Licensing, payment and requirement rows extend the code
 * range with their own columns, while the document-type and agreeing-department shapes extend the
 * name. Payment, requirement and recycling-deposit rows each carry a BeginDate and an EndDate.
 * Requirement rows point to other rows through integer fk_ members instead of holding them.
 */
using System;

namespace ru.meldenix.customs.handbook.Models
{
    /// <summary>
    /// The shapes in which the customs rules engine reads reference data (AcceptCustomsData maps
    /// each to its model class).
    /// </summary>
    public interface IGoodsCodeRangeModel
    {
        /// <summary>
        /// The range is bounded by two goods codes kept as strings, not numbers.
        /// </summary>
        int _id { get; set; }
        string BeginCode { get; set; }
        string EndCode { get; set; }
    }

    public interface INamedModel
    {
        string Name { get; set; }
    }

    public interface IExplanationsModel
    {
        int _id { get; set; }
        string Explanation { get; set; }
    }

    /// <summary>
    /// Adds no members; as a separate type it keeps agreeing departments apart from other named
    /// rows.
    /// </summary>
    public interface IAgreeingDepartmentsModel : INamedModel
    {
    }

    public interface IPresentedDocumentTypesModel : INamedModel
    {
        string DocumentModeCodes { get; set; }
    }

    /// <summary>
    /// Licensing rows reuse the code range and add an integer requirement, countries as one string,
    /// and a note.
    /// </summary>
    public interface ILicensingModel : IGoodsCodeRangeModel
    {
        int Requirement { get; set; }
        string ApplyCountries { get; set; }
        string Note { get; set; }
    }

    /// <summary>
    /// Holds three rate sets, main, Add and Alt, each made of a value, a sign string and a measure
    /// unit code.
    /// </summary>
    public interface IPaymentsModel : IGoodsCodeRangeModel
    {
        double Rate { get; set; }
        string RateSign { get; set; }
        string MeasureUnitCode { get; set; }
        double AddRate { get; set; }
        string AddRateSign { get; set; }
        string AddMeasureUnitCode { get; set; }
        double AltRate { get; set; }
        string AltRateSign { get; set; }
        string AltMeasureUnitCode { get; set; }
        string ApplyCountries { get; set; }
        double ApplyMinValue { get; set; }
        double ApplyMaxValue { get; set; }
        int ApplyMinSign { get; set; }
        string PaymentCode { get; set; }
        string Preference { get; set; }
        string Note { get; set; }
        int DocID { get; set; }
        /// <summary>
        /// Name is declared here directly, so payment rows are not INamedModel.
        /// </summary>
        string Name { get; set; }
        string Comment { get; set; }
        DateTime BeginDate { get; set; }
        DateTime EndDate { get; set; }
    }

    public interface IRequirementsModel : IGoodsCodeRangeModel
    {
        int Requirement { get; set; }
        string ApplyCountries { get; set; }
        string RCD { get; set; }
        string Note { get; set; }
        int DocID { get; set; }
        string Name { get; set; }
        string Comment { get; set; }
        int DoublePurposeSign { get; set; }
        string CustomsModeCodes { get; set; }
        string Factors { get; set; }
        string TestAmount { get; set; }
        string Contents { get; set; }
        int AddSheetSign { get; set; }
        /// <summary>
        /// Each fk_ member is an integer id of a row in another table, not the row itself.
        /// </summary>
        int fk_TaxBaseExplan { get; set; }
        int fk_AgreeingDepartments { get; set; }
        int fk_GivingDepartments { get; set; }
        int fk_PresentedDocumentTypes { get; set; }
        DateTime BeginDate { get; set; }
        DateTime EndDate { get; set; }
    }

    /// <summary>
    /// This shape does not extend IGoodsCodeRangeModel; its goods codes sit in the single Codes
    /// string instead of a begin and end pair.
    /// </summary>
    public interface IRecyclingDepositModel
    {
        int _id { get; set; }
        string Codes { get; set; }
        string Name { get; set; }
        string Qualification { get; set; }
        int VehicleType { get; set; }
        double BaseRate { get; set; }
        double Factor { get; set; }
        double FactorUsed { get; set; }
        int fk_CustomsDocuments { get; set; }
        DateTime BeginDate { get; set; }
        DateTime EndDate { get; set; }
    }
}
