/*
 * Static catalogue of detail-view definitions, one per reference book. Each pairs a localized
 * title with a table name, an ordered list of captions and property names, and the model type
 * whose instances supply the values. FieldName entries refer to properties by string, including
 * computed ones prefixed with an underscore, so renaming a model property means updating the
 * matching string here. Titles are read from Android string resources while the static fields
 * initialize, so Application.Context must be usable before this class is first touched. Models
 * gathers all eight definitions into one array.
 */
using Android.App;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.Models
{
  public static class EditViewQualifierModels
  {
    /// <summary>
    /// Accredited-bank view whose captions are the Russian labels shown to the user. Only
    /// CapitalAmount carries a NumberFormat: a custom .NET pattern of '#' digit placeholders, with
    /// literal spaces between groups of three and at most two decimal digits. The FieldName strings
    /// name properties of AccreditedBanksQualifierModel.
    /// </summary>
    public static readonly EditViewQualifierModel AccreditedBanksEditViewQualifierModel = new EditViewQualifierModel()
    {
      Title = Application.Context.Resources.GetString(Resource.String.Handbook_AccreditedBanks),
      DataBaseName = "AccreditedBanks",
      Fields = new List<FieldDefinition>
      {
        new FieldDefinition {Title = "Код ОКПО", FieldName = "OKPO"},
        new FieldDefinition {Title = "Код ОКПО головного банка", FieldName = "ParentOKPO"},
        new FieldDefinition {Title = "ОГРН", FieldName = "OGRNID"},
        new FieldDefinition {Title = "ИНН", FieldName = "INNID"},
        new FieldDefinition {Title = "КПП", FieldName = "KPPCode"},
        new FieldDefinition {Title = "Статус", FieldName = "Status"},
        new FieldDefinition {Title = "Наименование", FieldName = "ShortName"},
        new FieldDefinition {Title = "Полное юридическое наименование", FieldName = "Name"},
        new FieldDefinition {Title = "Адрес", FieldName = "Address"},
        new FieldDefinition {Title = "Размер уставного капитала (тыс. руб.)", FieldName = "CapitalAmount", NumberFormat = "### ### ### ###.##"},
        new FieldDefinition {Title = "Корреспондентский счет", FieldName = "PressCount"},
        new FieldDefinition {Title = "Номера телефонов", FieldName = "PhoneNumber"},
        new FieldDefinition {Title = "Факс", FieldName = "FaxNumber"},
        new FieldDefinition {Title = "Дата получения лицензии на проведение банковских операций", FieldName = "BankLicenseDate"},
        new FieldDefinition {Title = "Дата получения валютной лицензии", FieldName = "CurrencyLicenseDate"},
        new FieldDefinition {Title = "Дата выдачи лицензии на работу с физическими лицами", FieldName = "PhysicalLicenseDate"},
        new FieldDefinition {Title = "Ведение валютных счетов клиентов", FieldName = "ClientsCountSign"},
        new FieldDefinition {Title = "Операции по международным расчетам, связанным с экспортом и импортом товаров", FieldName = "IntOperationsSign"},
        new FieldDefinition {Title = "Операции по обмену средств валютных фондов клиентов, а также продаже и покупке валютных средств за рубли", FieldName = "ExchangeSign"},
        new FieldDefinition {Title = "Кредитные операции", FieldName = "CreditSign"},
        new FieldDefinition {Title = "Неторговые операции", FieldName = "NotTradeSign"},
        new FieldDefinition {Title = "Дата начала действия лицензии/реквизитов банка", FieldName = "BeginDate"},
        new FieldDefinition {Title = "Дата окончания действия лицензии/реквизитов банка", FieldName = "EndDate"}
      },
      DataModelType = typeof(AccreditedBanksQualifierModel)
    };
    /// <summary>
    /// Customs-office view over CustomsQualifierModel. Besides stored columns it lists the computed
    /// _GoodsSign, which is true for any nonzero GoodsSign, and _GoodsSignNote, which has text only
    /// when GoodsSign is 2. The raw GoodsSign integer is therefore never listed here.
    /// </summary>
    public static readonly EditViewQualifierModel CustomsEditViewQualifierModel = new EditViewQualifierModel()
    {
      Title = Application.Context.Resources.GetString(Resource.String.Handbook_Customs),
      DataBaseName = "Customs",
      Fields = new List<FieldDefinition>
      {
        new FieldDefinition {Title = "Код таможенного органа", FieldName = "Code"},
        new FieldDefinition {Title = "Код ОКПО", FieldName = "OKPO"},
        new FieldDefinition {Title = "ОГРН", FieldName = "OGRNID"},
        new FieldDefinition {Title = "ИНН", FieldName = "INNID"},
        new FieldDefinition {Title = "КПП", FieldName = "KPPCode"},
        new FieldDefinition {Title = "Сокращенное наименование", FieldName = "ShortName"},
        new FieldDefinition {Title = "Наименование", FieldName = "Name"},
        new FieldDefinition {Title = "Почтовый индекс", FieldName = "PostalIndex"},
        new FieldDefinition {Title = "Код ОКАТО", FieldName = "OKATO"},
        new FieldDefinition {Title = "Город, населенный пункт", FieldName = "City"},
        new FieldDefinition {Title = "Адрес", FieldName = "Address"},
        new FieldDefinition {Title = "Производит таможенное оформление", FieldName = "CustRegSign"},
        new FieldDefinition {Title = "Работает с карнетами АТА", FieldName = "ATASign"},
        new FieldDefinition {Title = "Применяет электронную форму декларирования", FieldName = "AdvRegSign"},
        new FieldDefinition {Title = "Подтверждение фактического вывоза (ввоза) товаров", FieldName = "_GoodsSign"},
        new FieldDefinition {Title = "Примечание", FieldName = "_GoodsSignNote"},
        new FieldDefinition {Title = "Телефон", FieldName = "Phone"},
        new FieldDefinition {Title = "Факс", FieldName = "Fax"},
        new FieldDefinition {Title = "E-Mail", FieldName = "EMail"},
        new FieldDefinition {Title = "Дата начала действия кода", FieldName = "BeginDate"},
        new FieldDefinition {Title = "Дата окончания действия кода", FieldName = "EndDate"}
      },
      DataModelType = typeof(CustomsQualifierModel)
    };
    /// <summary>
    /// World-country view. _Region turns the Region number into a continent name, and _Note builds
    /// the status text from the country's mode flags. _BeginDate is used in place of BeginDate, so
    /// a trade-mode change older than five years shows as DateTime.MinValue. Values come from
    /// WorldCountriesQualifierModel, which inherits the simplified country model.
    /// </summary>
    public static readonly EditViewQualifierModel WorldCountriesEditViewQualifierModel = new EditViewQualifierModel()
    {
      Title = Application.Context.Resources.GetString(Resource.String.Handbook_WorldCountries),
      DataBaseName = "WorldCountries",
      Fields = new List<FieldDefinition>()
      {
        new FieldDefinition {Title = "Буквенный код страны (территории)", FieldName = "AlphaCode"},
        new FieldDefinition {Title = "Код страны", FieldName = "Code"},
        new FieldDefinition {Title = "Сокращенное наименование", FieldName = "ShortName"},
        new FieldDefinition {Title = "Наименование страны (территории)", FieldName = "Name"},
        new FieldDefinition {Title = "Географический ареал", FieldName = "_Region"},
        new FieldDefinition {Title = "Признак страны", FieldName = "_Note"},
        new FieldDefinition {Title = "Наименование ТПП на английском языке", FieldName = "TradeName"},
        new FieldDefinition {Title = "Признак присоединения страны к конвенции Карнет-АТА", FieldName = "KarnetATA"},
        new FieldDefinition {Title = "Признак присоединения страны к приложению B1 конвенции АТА", FieldName = "ATAB1"},
        new FieldDefinition {Title = "Признак присоединения страны к приложению B2 конвенции АТА", FieldName = "ATAB2"},
        new FieldDefinition {Title = "Признак присоединения страны к приложению B3 конвенции АТА", FieldName = "ATAB3"},
        new FieldDefinition {Title = "Признак присоединения страны к приложению B5 конвенции АТА", FieldName = "ATAB5"},
        new FieldDefinition {Title = "Дата изменения режима торговли", FieldName = "_BeginDate"},
        new FieldDefinition {Title = "Дата отмены действия реквизитов по стране", FieldName = "EndDate"}
      },
      DataModelType = typeof(WorldCountriesQualifierModel)
    };
    /// <summary>
    /// Measure-unit view; DataBaseName is "MeasurementUnits" while the model is
    /// MeasureUnitsQualifierModel, so the table name cannot be derived from the type name.
    /// </summary>
    public static readonly EditViewQualifierModel MeasureUnitsEditViewQualifierModel = new EditViewQualifierModel()
    {
      Title = Application.Context.Resources.GetString(Resource.String.Handbook_MeasureUnits),
      DataBaseName = "MeasurementUnits",
      Fields = new List<FieldDefinition>()
      {
        new FieldDefinition {Title = "Код единицы измерения", FieldName = "Code"},
        new FieldDefinition {Title = "Сокращенное наименование", FieldName = "ShortName"},
        new FieldDefinition {Title = "Наименование единицы измерения", FieldName = "Name"},
        new FieldDefinition {Title = "Дата начала действия кода", FieldName = "BeginDate"},
        new FieldDefinition {Title = "Дата окончания действия кода", FieldName = "EndDate"}
      },
      DataModelType = typeof(MeasureUnitsQualifierModel)
    };
    /// <summary>
    /// Taxonomic-decision view; the code row uses _CodeView, which formats Code through
    /// CustomsRuleLibrary.GoodsCodeTypographicView and shows " -" for an empty code, so the raw
    /// Code value is not listed.
    /// </summary>
    public static readonly EditViewQualifierModel TaxonomicDecisionsEditViewQualifierModel = new EditViewQualifierModel()
    {
      Title = Application.Context.Resources.GetString(Resource.String.Handbook_TaxonomicDecisions),
      DataBaseName = "TaxonomicDecisions",
      Fields = new List<FieldDefinition>()
      {
        new FieldDefinition {Title = "Код ТНВЭД", FieldName = "_CodeView"},
        new FieldDefinition {Title = "Описание товара", FieldName = "Name"},
        new FieldDefinition {Title = "Обоснование", FieldName = "Note"},
        new FieldDefinition {Title = "Дата начала действия решения", FieldName = "BeginDate"},
        new FieldDefinition {Title = "Дата окончания действия решения", FieldName = "EndDate"},
      },
      DataModelType = typeof(TaxonomicDecisionsModel)
    };

    /// <summary>
    /// Only this definition sets SQL. The query picks the row by _id through its single ? parameter
    /// and left-joins the transition table on the first eight characters of code (substr is 1-based
    /// in SQLite). group_concat folds every matching tnvedcode into one comma-separated TnvedCodes
    /// column, which fills OkpD2QualifierModel.TnvedCodes by name. The left outer join keeps codes
    /// that have no transitions; for those, group_concat yields NULL, so TnvedCodes stays null.
    /// </summary>
    public static readonly EditViewQualifierModel OkpD2EditViewQualifierModel = new EditViewQualifierModel()
    {
      Title = Application.Context.Resources.GetString(Resource.String.Handbook_OKPD2),
      DataBaseName = "OKPD2",
      Fields = new List<FieldDefinition>()
      {
        new FieldDefinition {Title = "Код ОКПД-2", FieldName = "_CodeView"},
        new FieldDefinition {Title = "Наименование", FieldName = "Name"},
        new FieldDefinition {Title = "Позиция ТНВЭД", FieldName = "TnvedCodes"},
        new FieldDefinition {Title = "Примечание", FieldName = "Note"},
      },
      DataModelType = typeof(OkpD2QualifierModel),
      SQL = "select o._id,code,name,note,positionindex,group_concat(tnvedcode,',') as TnvedCodes"
            + " from OKPD2 o left outer join TNVEDOKPD2Transition t on okpdcode=substr(code,1,8)"
            + " where o._id=? group by code order by positionindex,tnvedcode"
    };
    /// <summary>
    /// OKP view; _CodeView formats Code through CustomsRuleLibrary.OkpCodeTypographicView, and
    /// CheckNumber is listed as a plain integer next to it.
    /// </summary>
    public static readonly EditViewQualifierModel OkpEditViewQualifierModel = new EditViewQualifierModel()
    {
      Title = Application.Context.Resources.GetString(Resource.String.Handbook_OKP),
      DataBaseName = "Okp",
      Fields = new List<FieldDefinition>()
      {
        new FieldDefinition {Title = "Код ОКП", FieldName = "_CodeView"},
        new FieldDefinition {Title = "Контрольное число", FieldName = "CheckNumber"},
        new FieldDefinition {Title = "Наименование", FieldName = "Name"},
      },
      DataModelType = typeof(OkpQualifierModel)
    };
    /// <summary>
    /// User-currency view over UserCurrencyQualifierModel; it lists an order number, Rate and
    /// Amount, and has a BeginDate row but no EndDate row, unlike the dated books above.
    /// </summary>
    public static readonly EditViewQualifierModel UserCurrencyEditViewQualifierModel = new EditViewQualifierModel()
    {
      Title = Application.Context.Resources.GetString(Resource.String.Handbook_UserCurrency),
      DataBaseName = "UserCurrency",
      Fields = new List<FieldDefinition>
      {
        new FieldDefinition {Title = "№ п/п", FieldName = "OrderNumber"},
        new FieldDefinition {Title = "Буквенный код", FieldName = "AlphaCode"},
        new FieldDefinition {Title = "Цифровой код", FieldName = "Code"},
        new FieldDefinition {Title = "Наименование", FieldName = "ShortName"},
        new FieldDefinition {Title = "Курс", FieldName = "Rate"},
        new FieldDefinition {Title = "Количество", FieldName = "Amount"},
        new FieldDefinition {Title = "Дата применения", FieldName = "BeginDate"}
      },
      DataModelType = typeof(UserCurrencyQualifierModel)
    };

    /// <summary>
    /// Static readonly fields initialize in textual order, so this array must stay after the eight
    /// definitions it references; declared above them, every element would be captured as null.
    /// </summary>
    public static readonly EditViewQualifierModel[] Models = new[]
    {
      AccreditedBanksEditViewQualifierModel,
      CustomsEditViewQualifierModel,
      WorldCountriesEditViewQualifierModel,
      MeasureUnitsEditViewQualifierModel,
      TaxonomicDecisionsEditViewQualifierModel,
      OkpD2EditViewQualifierModel,
      OkpEditViewQualifierModel,
      UserCurrencyEditViewQualifierModel
    };
  }
}
