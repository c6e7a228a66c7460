/*
 * Runs full-text SQL queries against the reference tables and looks up country data for the shared
 * customs-data base class. The base class asks for rows by model interface, and NsiQuery maps each
 * known interface to its concrete model class, runs the query through the shared NSI database
 * connection and returns the rows typed as that interface. Country name and country mode lookups
 * are passed straight to the static NsiContent helpers.
 */
using System;
using System.Collections.Generic;

using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Common;

namespace ru.meldenix.customs.handbook.DataBase
{
    public class AcceptCustomsData : AcceptCustomsDataCore
    {
        private static GlobalObjs Globals { get { return ApplicationCommon.Globals; } }

        /// <summary>
        /// Метод выполнения полнотекстового запроса к таблице НСИ ПТД (Date[Rub])
        /// </summary>
        /// <param name="SQL">Выполняемый запрос</param>
        protected override List<T> NsiQuery<T>(string SQL, params object[] args)
        {
            // Picks the concrete model by comparing T with each supported interface in turn. For
            // example, T = IPaymentsModel runs the query as PaymentsModel, and ConvertAll casts
            // each row to T through object, because the compiler has no direct conversion from a
            // concrete class to an open generic parameter.
            if (typeof(T) == typeof(IRecyclingDepositModel))
                return Globals.NsiData.Query<RecyclingDepositModel>(SQL, args).ConvertAll(x => (T)(object)x);
            if (typeof(T) == typeof(IAgreeingDepartmentsModel))
                return Globals.NsiData.Query<AgreeingDepartmentsModel>(SQL, args).ConvertAll(x => (T)(object)x);
            if (typeof(T) == typeof(IGoodsCodeRangeModel))
                return Globals.NsiData.Query<GoodsCodeRangeModel>(SQL, args).ConvertAll(x => (T)(object)x);
            if (typeof(T) == typeof(IExplanationsModel))
                return Globals.NsiData.Query<ExplanationsModel>(SQL, args).ConvertAll(x => (T)(object)x);
            if (typeof(T) == typeof(ILicensingModel))
                return Globals.NsiData.Query<LicensingModel>(SQL, args).ConvertAll(x => (T)(object)x);
            if (typeof(T) == typeof(IPresentedDocumentTypesModel))
                return Globals.NsiData.Query<PresentedDocumentTypesModel>(SQL, args).ConvertAll(x => (T)(object)x);
            if (typeof(T) == typeof(IPaymentsModel))
                return Globals.NsiData.Query<PaymentsModel>(SQL, args).ConvertAll(x => (T)(object)x);
            if (typeof(T) == typeof(IRequirementsModel))
                return Globals.NsiData.Query<RequirementsModel>(SQL, args).ConvertAll(x => (T)(object)x);
            // Reached only when T is none of the eight listed interfaces, so a new table needs its
            // own branch above.
            throw new DbFaultException("Таблица НСИ неопределена!");
        }

        /// <summary>
        /// Метод получения режимов страны
        /// </summary>
        /// <param name="alphaCode">Буквенный код страны</param>
        /// <param name="date">Дата актуальности</param>
        protected override CountryModes WorldCountryModes(string alphaCode, DateTime date)
        {
            // Both country lookups pass the call on unchanged, so the alpha code and the date act
            // exactly as they do in NsiContent.
            return NsiContent.WorldCountryModes(alphaCode, date);
        }

        /// <summary>
        /// Метод получения названия страны
        /// </summary>
        /// <param name="alphaCode">Буквенный код страны</param>
        /// <param name="date">Дата актуальности</param>
        protected override string WorldCountryName(string alphaCode, DateTime date)
        {
            return NsiContent.WorldCountryName(alphaCode, date);
        }
    }
}
