/*
 * Builds the customs document for a goods-information screen or a duty calculation and stores it
 * in GoodsTaxedInformer for later use. There are two entry routes: a classifier entry or
 * direct-entry options pass through GoodsInfoParams into the first PrepareCustomsDocument, while a
 * contract goods line feeds the second PrepareCustomsDocument. The document with its single good
 * is then either placed on GoodsTaxedInformer.Instance before an activity starts, or passed to
 * AcceptCustomsData. Personal-use cars and personal-use goods with no code skip AcceptCustomsData;
 * PrepareCustomsFlatRate builds their payments from price-list rates instead. Both flat-rate and
 * calculate paths need PrepareCustomsDocument to run first, because later steps read Goods[0].
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.CustomsTools
{
    public static class CustomsGoodsInfo
    {
        public static bool ValidForGoodsInfo(TnvedTreeViewQualifierModel current, DateTime tnvedDate, ref GoodsInfoParams @params)
        {
            // Only an empty subposition triggers the climb. Any other level goes straight to the
            // level test below.
            if ( (TnvedLevel)current.Level == TnvedLevel.tlEmpSubPos )
            {
                do
                {
                    // Each step moves one level up, resolved for tnvedDate. A null result ends the
                    // loop and makes the method return false.
                    current = TnvedContent.GetTnvedQualifierPrevLevel(current.Index, tnvedDate);
                } while (current != null && (TnvedLevel)current.Level == TnvedLevel.tlEmpSubPos);
            }

            // Level is treated as bit flags, so a nonzero AND means the node matches at least one
            // of the three accepted levels.
            if (current != null && ((TnvedLevel)current.Level & (TnvedLevel.tlPos | TnvedLevel.tlSubPos | TnvedLevel.tlCode)) != 0)
            {
                @params.Code = current.Title;
                @params.Date = current.BeginDate;
                @params.MeasureUnitCode = current.MeasureUnitCode;
                @params.Name = current.LongName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the document header and one new good from goods-info parameters at the given
        /// date. When ErrorText is set, it becomes the good's description so the screen can show
        /// the error in place of a name.
        /// </summary>
        private static void PrepareCustomsDocument(GenericCustomsDocument customsInfoDoc, GoodsInfoParams @params, DateTime custInfoDate)
        {
            // Stays empty unless a code shorter than ten characters resolves to a classifier
            // entry. That entry's full title then becomes the good's GoodsFindCode.
            string tnved_code = "";
            if (!string.IsNullOrEmpty(@params.Code) && @params.Code.Length < 10)
            {
                TnvedTreeViewQualifierModel tnved_find_qualifier = TnvedContent.GetTnvedQualifierFullCode(@params.Code, custInfoDate);
                if (tnved_find_qualifier != null)
                    tnved_code = tnved_find_qualifier.Title;
            }

            customsInfoDoc.RegCustomsCode = Options.RegCustomsCode;
            customsInfoDoc.Date = custInfoDate;
            if (@params.IsImport)
            {
                customsInfoDoc.Direction = CustomsRuleTypes.ImportDirection;
                customsInfoDoc.CustomsMode = CustomsRuleTypes.ImportMode;
            }
            else
            {
                customsInfoDoc.Direction = CustomsRuleTypes.ExportDirection;
                customsInfoDoc.CustomsMode = CustomsRuleTypes.ExportMode;
            }
            // "EU" is kept as origin but never written as the trading country. TradingCountryCode
            // then keeps whatever value the document already holds.
            if (@params.CountryCode != "EU")
                customsInfoDoc.TradingCountryCode = @params.CountryCode;
            // The country code mirrors the trading country, including when the EU case left it
            // unassigned.
            customsInfoDoc.CountryCode = customsInfoDoc.TradingCountryCode;

            CustomsGood customsInfoGood;
            // Goods.New() is expected to add the good to the document. Later code reaches it as
            // Goods[0].
            customsInfoGood = customsInfoDoc.Goods.New();
            // The code is split at position 10: the first part goes into GoodsCode and up to four
            // characters from there go into AddGoodsCode.
            customsInfoGood.GoodsCode = CommonUtil.Substring(@params.Code, 0, 10);
            customsInfoGood.AddGoodsCode = CommonUtil.Substring(@params.Code, 10, 4);
            if (string.IsNullOrEmpty(@params.ErrorText))
                customsInfoGood.GoodsDescription = @params.Name;
            else
                customsInfoGood.GoodsDescription = @params.ErrorText;
            customsInfoGood.OriginCountryCode = @params.CountryCode;
            customsInfoGood.AddUnitAmount.Code = @params.MeasureUnitCode;
            // The goods-info path always marks an origin certificate as present.
            customsInfoGood.OriginCertPresence = true;
            customsInfoGood.GoodsFindCode = tnved_code;
        }

        /// <summary>
        /// Builds the header and one good from a contract goods line. The line's own values take
        /// priority over the stored contract, and money is converted to the national currency when
        /// the contract currency is another one.
        /// </summary>
        private static void PrepareCustomsDocument(GenericCustomsDocument customsInfoDoc, ContractGoodsModel goods)
        {
            customsInfoDoc.RegCustomsCode = Options.RegCustomsCode;
            customsInfoDoc.Date = goods.Owner.ContractDate;
            customsInfoDoc.Direction = goods.Owner.Direction;
            customsInfoDoc.CustomsMode = goods.Owner.CustomsMode;
            customsInfoDoc.TradingCountryCode = goods.Owner.TradingCountryAlpha;
            customsInfoDoc.CountryCode = goods.Owner.CountryAlpha;
            double customsCost = goods.Owner.ContractGoods.Sum(x => x.OrderNumber != goods.OrderNumber ? x.CustomsCost : 0);
            customsCost += goods.CustomsCost;
            if (goods.Owner.CurrencyAlpha == CustomsRuleTypes.RusCurrencyCode_A)
                customsInfoDoc.CustomsCost = customsCost;
            else
                customsInfoDoc.CustomsCost = Math.Round(customsCost * (goods.Owner.CurrencyRate / goods.Owner.CurrencyRateFactor), 2, MidpointRounding.AwayFromZero);
            // The EUR rate at the document date is stored for the flat-rate path, which converts
            // thresholds given in euros.
            customsInfoDoc.EurRate = NsiContent.CurrencyRate(CustomsRuleTypes.EurCurrencyCode_A, customsInfoDoc.Date).Rate;


            CustomsGood goodsInfoGood;
            goodsInfoGood = customsInfoDoc.Goods.New();
            goodsInfoGood.GoodsCode = goods.GoodsCode;
            goodsInfoGood.AddGoodsCode = goods.AddGoodsCode;
            goodsInfoGood.GoodsDescription = goods.GoodsDescription;
            goodsInfoGood.OriginCountryCode = goods.OriginCountryAlpha;
            goodsInfoGood.OriginCertPresence = goods.OriginCertPresence;
            goodsInfoGood.Preferences = goods.Preferences;
            goodsInfoGood.GrossWeight = goods.GrossWeight;
            goodsInfoGood.NetWeight = goods.NetWeight;
            goodsInfoGood.AddUnitAmount.Amount = goods.AdditionalUnitAmount;
            goodsInfoGood.AddUnitAmount.Code = goods.AdditionalUnitCode;
            goodsInfoGood.DiffUnitAmount1.Amount = goods.DifferentUnitAmount1;
            goodsInfoGood.DiffUnitAmount1.Code = goods.DifferentUnitCode1;
            goodsInfoGood.DiffUnitAmount2.Amount = goods.DifferentUnitAmount2;
            goodsInfoGood.DiffUnitAmount2.Code = goods.DifferentUnitCode2;
            // InvoicedCost keeps the amount in contract currency, while CustomsCost below holds
            // the converted amount.
            goodsInfoGood.InvoicedCost = goods.CustomsCost;
            if (goods.Owner.CurrencyAlpha == CustomsRuleTypes.RusCurrencyCode_A)
                goodsInfoGood.CustomsCost = goods.CustomsCost;
            else
                goodsInfoGood.CustomsCost = Math.Round(goods.CustomsCost * (goods.Owner.CurrencyRate / goods.Owner.CurrencyRateFactor), 2, MidpointRounding.AwayFromZero);
            goodsInfoGood.DutyPaymentCode = goods.DutyPaymentCode;
            goodsInfoGood.ExcisePaymentCode = goods.ExcisePaymentCode;
            // Each stored calculation becomes a payment carrying only its type and the index of
            // the chosen rate. No rates are attached here.
            foreach (ContractPayCalcModel payCalc in goods.ContractPayCalcs)
            {
                goodsInfoGood.Payments.Add(new CustomsPayment()
                {
                    InternalType = (PaymentType)payCalc.InternalCode,
                    ValidRate = payCalc.InternalRatePos
                });
            }
        }

        /// <summary>
        /// Replaces the payments of Goods[0] with flat rates taken from the personal-use price
        /// list. Nothing is added when PersonalUsePricesID is not positive or the price entry is
        /// not found. Apart from cars, an entry with a start point gets its payment only when some
        /// measure of the good exceeds that threshold. That measure is then cut down to the excess.
        /// </summary>
        private static void PrepareCustomsFlatRate(GenericCustomsDocument customsInfoDoc, ContractGoodsModel goods)
        {
            CustomsGood customsInfoGood = customsInfoDoc.Goods[0];
            customsInfoGood.Payments.Clear();
            if (goods.PersonalUsePricesID > 0)
            {
                PersonalUsePriceQualifierModel p_qualifier = (PersonalUsePriceQualifierModel)NsiContent.SelectPersonalUsePrice(goods.PersonalUsePricesID);
                if (p_qualifier != null)
                {
                    customsInfoGood.Preferences = "ООООООО";
                    // On this path the net weight is set equal to the gross weight, so weight
                    // thresholds below act on gross weight.
                    customsInfoGood.NetWeight = goods.GrossWeight;
                    CustomsPayment customsInfoPayment = new CustomsPayment() { InternalType = PaymentType.pkImportDuty };
                    CustomsRate customsInfoRate = new CustomsRate() { Code = CustomsRuleLibrary.PaymentCode(PaymentType.pkImportDuty, true, customsInfoDoc.Date, null) };
                    customsInfoRate.Rate.RateValue = p_qualifier.Rate;
                    customsInfoRate.Rate.RateSign = p_qualifier.RateSign;
                    customsInfoRate.Rate.UnitCode = p_qualifier.MeasureUnitCode;
                    if (!CommonUtil.Empty(p_qualifier.AltRate))
                    {
                        customsInfoRate.AltRate.RateValue = p_qualifier.AltRate;
                        customsInfoRate.AltRate.RateSign = p_qualifier.AltRateSign;
                        customsInfoRate.AltRate.UnitCode = p_qualifier.AltMeasureUnitCode;
                    }
                    customsInfoRate.BeginDate = p_qualifier.BeginDate;
                    customsInfoRate.EndDate = p_qualifier.EndDate;
                    customsInfoPayment.Rates.Add(customsInfoRate);
                    // Takes the rate index stored for import duty, or 0 when the contract has no
                    // such calculation. Only one or two rates are attached here.
                    int internalRatePos = goods.ContractPayCalcs.Where(x => x.InternalCode == (int)customsInfoPayment.InternalType).Select(x => x.InternalRatePos).FirstOrDefault();
                    if (internalRatePos < customsInfoPayment.Rates.Count)
                        customsInfoPayment.ValidRate = internalRatePos;
                    // A start point marks an exempt allowance. Cars skip it and always receive the
                    // payment, plus the recycling deposit below.
                    if (goods.GoodsCode != CustomsRuleTypes.CarCode && !CommonUtil.Empty(p_qualifier.StartPoint))
                    {
                        bool validRate = false;
                        if (p_qualifier.PointSign == CustomsRuleTypes.EurCurrencyCode_D)
                        {
                            // Converts the cost to euros, subtracts the allowance and converts
                            // back. Example: 90000 at a EUR rate of 90 is 1000 EUR; with 200
                            // exempt, 800 EUR remains, stored as 72000.
                            double startCustomsCost = customsInfoGood.CustomsCost / customsInfoDoc.EurRate - p_qualifier.StartPoint;
                            // The 1e-07 margin treats a tiny positive remainder as none, and the
                            // base is set to zero instead.
                            if (startCustomsCost > 1e-07)
                            {
                                customsInfoGood.CustomsCost = Math.Round(startCustomsCost * customsInfoDoc.EurRate, 2, MidpointRounding.AwayFromZero);
                                validRate = true;
                            }
                            else
                                customsInfoGood.CustomsCost = 0;
                        }
                        else if (p_qualifier.PointSign == CustomsRuleTypes.KGUnitCode)
                        {
                            // Example: 35 kg against a 31 kg allowance leaves 4 kg as the dutiable
                            // weight.
                            double startNetWeight = customsInfoGood.NetWeight - p_qualifier.StartPoint;
                            if (startNetWeight > 1e-07)
                            {
                                customsInfoGood.NetWeight = startNetWeight;
                                validRate = true;
                            }
                            else
                                customsInfoGood.NetWeight = 0;
                        }
                        else if (p_qualifier.PointSign == customsInfoGood.AddUnitAmount.Code)
                        {
                            double startAmount = customsInfoGood.AddUnitAmount.Amount - p_qualifier.StartPoint;
                            if (startAmount > 1e-07)
                            {
                                customsInfoGood.AddUnitAmount.Amount = startAmount;
                                validRate = true;
                            }
                            else
                                customsInfoGood.AddUnitAmount.Amount = 0;
                        }

                        // The alternative allowance is applied after the main one, so it can act
                        // on a weight or amount that was already reduced. Either branch passing
                        // the threshold is enough to keep the payment.
                        if (!CommonUtil.Empty(p_qualifier.AltStartPoint))
                        {
                            // An allowance in euros against a per-kilogram euro rate is turned
                            // into kilograms by dividing by that rate. Example: 500 EUR at 4
                            // EUR/kg equals 125 kg, so 150 kg becomes 25 kg.
                            if (p_qualifier.AltPointSign == CustomsRuleTypes.EurCurrencyCode_D && p_qualifier.AltRateSign == CustomsRuleTypes.EurCurrencyCode_D && p_qualifier.AltMeasureUnitCode == CustomsRuleTypes.KGUnitCode)
                            {
                                double startNetWeight = customsInfoGood.NetWeight - p_qualifier.AltStartPoint / p_qualifier.AltRate;
                                if (startNetWeight > 1e-07)
                                {
                                    customsInfoGood.NetWeight = startNetWeight;
                                    validRate = true;
                                }
                                else
                                    customsInfoGood.NetWeight = 0;
                            }
                            else if (p_qualifier.AltPointSign == CustomsRuleTypes.KGUnitCode)
                            {
                                double startNetWeight = customsInfoGood.NetWeight - p_qualifier.AltStartPoint;
                                if (startNetWeight > 1e-07)
                                {
                                    customsInfoGood.NetWeight = startNetWeight;
                                    validRate = true;
                                }
                                else
                                    customsInfoGood.NetWeight = 0;
                            }
                            else if (p_qualifier.AltPointSign == customsInfoGood.AddUnitAmount.Code)
                            {
                                double startAmount = customsInfoGood.AddUnitAmount.Amount - p_qualifier.AltStartPoint;
                                if (startAmount > 1e-07)
                                {
                                    customsInfoGood.AddUnitAmount.Amount = startAmount;
                                    validRate = true;
                                }
                                else
                                    customsInfoGood.AddUnitAmount.Amount = 0;
                            }
                        }

                        // When every threshold leaves nothing above it, the good ends with no
                        // import duty payment.
                        if (validRate)
                            customsInfoGood.Payments.Add(customsInfoPayment);
                    }
                    else
                    {
                        customsInfoGood.Payments.Add(customsInfoPayment);
                        if (goods.GoodsCode == CustomsRuleTypes.CarCode)
                        {
                            // Item1 is the deposit for a car up to three years old and Item2 for
                            // an older one. Both must be non-empty, or no deposit is added.
                            Tuple<double, double> recycelingDepositRates = NsiContent.SelectRecyclingDepositRate(goods.GoodsCode, goods.AdditionalUnitAmount, customsInfoDoc.Date);
                            if (!CommonUtil.Empty(recycelingDepositRates.Item1) && !CommonUtil.Empty(recycelingDepositRates.Item2))
                            {
                                // Age in whole years is first the year difference, then raised by
                                // one when the contract's month and day lie past the car's; e.g.
                                // car 2020-03-01 and contract 2023-06-01 gives 4.
                                int carAge = goods.Owner.ContractDate.Year - goods.PersonalUseCarDate.Year;
                                // When day and month coincide, the plain year difference stands,
                                // so an exact anniversary gives that many years.
                                if (goods.Owner.ContractDate.Day != goods.PersonalUseCarDate.Day || goods.Owner.ContractDate.Month != goods.PersonalUseCarDate.Month)
                                {
                                    if ((goods.Owner.ContractDate.Month > goods.PersonalUseCarDate.Month) ||
                                        ((goods.Owner.ContractDate.Month == goods.PersonalUseCarDate.Month) && (goods.Owner.ContractDate.Day > goods.PersonalUseCarDate.Day)))
                                        carAge++;
                                }
                                // Example: an age of 3 still takes Item1, and 4 takes Item2.
                                double deposit = carAge <= 3 ? recycelingDepositRates.Item1 : recycelingDepositRates.Item2;
                                // The variable now refers to a new deposit payment. The import
                                // duty payment was already added to the good.
                                customsInfoPayment = new CustomsPayment() { InternalType = PaymentType.pkRecyclingDeposit };
                                customsInfoRate = new CustomsRate() { Code = CustomsRuleLibrary.PaymentCode(PaymentType.pkRecyclingDeposit, true, customsInfoDoc.Date, customsInfoDoc.CountryCode) };
                                customsInfoRate.Rate.RateValue = deposit;
                                customsInfoRate.Rate.RateSign = CustomsRuleTypes.RusCurrencyCode_D;
                                customsInfoRate.Rate.UnitCode = CustomsRuleTypes.PCUnitCode;
                                customsInfoRate.BeginDate = customsInfoDoc.Date;
                                // DateTime.MinValue in EndDate leaves the rate with no end date
                                // set.
                                customsInfoRate.EndDate = DateTime.MinValue;
                                customsInfoPayment.Rates.Add(customsInfoRate);
                                customsInfoPayment.ValidRate = 0;
                                customsInfoGood.Payments.Add(customsInfoPayment);
                                // The deposit is charged per piece, so one piece is recorded as a
                                // second unit amount.
                                customsInfoGood.DiffUnitAmount1.Code = CustomsRuleTypes.PCUnitCode;
                                customsInfoGood.DiffUnitAmount1.Amount = 1;
                                // From this date a second deposit rate is looked up under the code
                                // prefixed with "!". It is added to the same payment and tagged
                                // with Note "!", while ValidRate stays 0 so the first rate remains
                                // selected.
                                if (customsInfoDoc.Date >= CustomsRuleTypes.RecyclingNewRate2023Begin)
                                {
                                    recycelingDepositRates = NsiContent.SelectRecyclingDepositRate("!" + goods.GoodsCode, goods.AdditionalUnitAmount, customsInfoDoc.Date);
                                    if (!CommonUtil.Empty(recycelingDepositRates.Item1) && !CommonUtil.Empty(recycelingDepositRates.Item2))
                                    {
                                        deposit = carAge <= 3 ? recycelingDepositRates.Item1 : recycelingDepositRates.Item2;
                                        customsInfoRate = new CustomsRate() { Code = CustomsRuleLibrary.PaymentCode(PaymentType.pkRecyclingDeposit, true, customsInfoDoc.Date, customsInfoDoc.CountryCode) };
                                        customsInfoRate.Rate.RateValue = deposit;
                                        customsInfoRate.Rate.RateSign = CustomsRuleTypes.RusCurrencyCode_D;
                                        customsInfoRate.Rate.UnitCode = CustomsRuleTypes.PCUnitCode;
                                        customsInfoRate.BeginDate = customsInfoDoc.Date;
                                        customsInfoRate.EndDate = DateTime.MinValue;
                                        customsInfoRate.Note = "!";
                                        customsInfoPayment.Rates.Add(customsInfoRate);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public static void ShowCustomsGoodsInfo(Activity owner, GoodsInfoParams @params, bool directMode)
        {
            GenericCustomsDocument customsInfoDoc = new GenericCustomsDocument();
            PrepareCustomsDocument(customsInfoDoc, @params, directMode ? Options.CustomsInfoDirectDate : Options.TnvedViewDate);
            GoodsTaxedInformer.Instance.CustomsDocument = customsInfoDoc;
            GoodsTaxedInformer.Instance.CodeBeginDate = @params.Date;
            Intent intent = new Intent(owner, directMode ? typeof(HtmlGoodsInfoDirectActivity) : typeof(HtmlGoodsInfoActivity));
            owner.StartActivity(intent);
        }

        /// <summary>
        /// Changes the stored document in place to match the current direction and country options.
        /// It needs a document with at least one good already stored by ShowCustomsGoodsInfo.
        /// Unlike preparation, "EU" here clears the trading country to null, yet it is still
        /// written as the good's origin.
        /// </summary>
        public static void RecreateCustomsGoodsInfo()
        {
            GenericCustomsDocument customsInfoDoc = GoodsTaxedInformer.Instance.CustomsDocument;
            if (Options.CustomsInfoIsImport)
            {
                customsInfoDoc.Direction = CustomsRuleTypes.ImportDirection;
                customsInfoDoc.CustomsMode = CustomsRuleTypes.ImportMode;
            }
            else
            {
                customsInfoDoc.Direction = CustomsRuleTypes.ExportDirection;
                customsInfoDoc.CustomsMode = CustomsRuleTypes.ExportMode;
            }
            if (Options.CustomsInfoCountryCode != "EU")
                customsInfoDoc.TradingCountryCode = Options.CustomsInfoCountryCode;
            else
                customsInfoDoc.TradingCountryCode = null;
            customsInfoDoc.CountryCode = customsInfoDoc.TradingCountryCode;
            customsInfoDoc.Goods[0].OriginCountryCode = Options.CustomsInfoCountryCode;
            GoodsTaxedInformer.Instance.CustomsDocument = customsInfoDoc;
        }

        /// <summary>
        /// Turns the direct-entry code from Options into parameters, setting ErrorText instead of
        /// throwing. Codes shorter than four characters are not looked up.
        /// </summary>
        private static GoodsInfoParams CheckDirectParams()
        {
            TnvedTreeViewQualifierModel tnved_qualifier = string.IsNullOrEmpty(Options.CustomsInfoDirectTnvedCode) || Options.CustomsInfoDirectTnvedCode.Length < 4 ? null : TnvedContent.GetTnvedQualifierCodeSimple(Options.CustomsInfoDirectTnvedCode, Options.CustomsInfoDirectDate);
            // The parameters start from default values, so on error Code and Name stay at their
            // defaults.
            GoodsInfoParams @params = default;
            // Three errors are possible. An empty code asks for a code to be entered. A short
            // code, or one found at a level below a full code, asks for the code to be refined. A
            // code that is not found reports it as missing from the classifier.
            if (tnved_qualifier == null || (TnvedLevel)tnved_qualifier.Level < TnvedLevel.tlCode)
                @params.ErrorText = string.IsNullOrEmpty(Options.CustomsInfoDirectTnvedCode) ? $"Для получения справки о товаре {"необходимо ввести"} код товара" : Options.CustomsInfoDirectTnvedCode.Length < 4 || tnved_qualifier != null ? $"Для получения справки о товаре {"уточните"} код товара" : $"Код товара {Options.CustomsInfoDirectTnvedCode} не найден в классификаторе ТН ВЭД";
            else
            {
                // A found code can still fail here if no suitable ancestor level exists after the
                // climb.
                if (!ValidForGoodsInfo(tnved_qualifier, Options.CustomsInfoDirectDate, ref @params))
                {
                    @params.ErrorText = $"Для получения справки о товаре {"уточните"} код товара";
                }
            }
            // Direction and country are set even when there is an error, so the document can still
            // be built and show ErrorText.
            @params.IsImport = Options.CustomsInfoDirectIsImport;
            @params.CountryCode = Options.CustomsInfoDirectCountryCode;
            return @params;
        }

        /// <summary>
        /// Any exception while building the document or starting the activity is shown as a toast
        /// with its message, and it goes no further.
        /// </summary>
        public static void ShowCustomsGoodsInfoDirect(Activity owner)
        {
            try
            {
                ShowCustomsGoodsInfo(owner, CheckDirectParams(), true);
            }
            catch (Exception e)
            {
                Tools.ShowToast(owner, $"ошибка получения мер тарифного и нетарифного регулирования:\n[{e.Message}]", 6);
            }
        }

        /// <summary>
        /// Rebuilds a new document from the current direct-entry options and replaces the stored
        /// one. Unlike RecreateCustomsGoodsInfo, which patches the stored document, it re-reads the
        /// code and date as well.
        /// </summary>
        public static void RecreateCustomsGoodsInfoDirect()
        {
            GoodsInfoParams @params = CheckDirectParams();
            GenericCustomsDocument customsInfoDoc = new GenericCustomsDocument();
            PrepareCustomsDocument(customsInfoDoc, @params, Options.CustomsInfoDirectDate);
            GoodsTaxedInformer.Instance.CustomsDocument = customsInfoDoc;
            GoodsTaxedInformer.Instance.CodeBeginDate = @params.Date;
        }

        /// <summary>
        /// Prepares the document from the contract line and runs AcceptCustomsData in
        /// precalculation mode on Goods[0]. The using block disposes the accept object once the
        /// calculation is done.
        /// </summary>
        public static void CreateCustomsPrecalculateInfo(GenericCustomsDocument customsPaymentsDoc, ContractGoodsModel goods)
        {
            PrepareCustomsDocument(customsPaymentsDoc, goods);

            using (AcceptCustomsData tAcceptData = new AcceptCustomsData())
            {
                tAcceptData.AcceptMode = AcceptMode.amPrecalc;
                tAcceptData.CarPowerUnitCode = CustomsRuleTypes.HPUnitCode;
                tAcceptData.CalcImputation = Options.ExpertCalculateImputation;
                tAcceptData.CalcWarranties = Options.ExpertCalculateCalcWarranties;
                // A personal-use contract always uses personal recycling mode. Otherwise the
                // expert option selects commercial mode or no recycling.
                tAcceptData.CalcRecycling = goods.Owner.PersonalUseSign ? CalcRecyclingMode.irPersonal : Options.ExpertCalculateRecyclingDeposit ? CalcRecyclingMode.irCommercial : CalcRecyclingMode.irNone;
                tAcceptData.TaxedDoc = customsPaymentsDoc;
                tAcceptData.TaxedGood = customsPaymentsDoc.Goods[0];
                // SetPreferences is called with true before AcceptData and false after it, and
                // ExportDutySign is copied between the two calls.
                customsPaymentsDoc.Goods[0].SetPreferences(tAcceptData, true);
                tAcceptData.AcceptData();
                customsPaymentsDoc.Goods[0].ExportDutySign = tAcceptData.ExportDutySign;
                customsPaymentsDoc.Goods[0].SetPreferences(tAcceptData, false);
            }
        }

        /// <summary>
        /// Same as the precalculation, except that the line's saved preferences are applied to the
        /// good before calculation and the result is written back into the goods model.
        /// Personal-use cars and personal-use lines without a code take the flat-rate path instead.
        /// </summary>
        public static void CreateCustomsCalculateInfo(GenericCustomsDocument customsPaymentsDoc, ContractGoodsModel goods)
        {
            PrepareCustomsDocument(customsPaymentsDoc, goods);
            if (goods.Owner.PersonalUseSign && (string.IsNullOrEmpty(goods.GoodsCode) || goods.GoodsCode == CustomsRuleTypes.CarCode))
            {
                // The flat-rate path returns straight after building payments, so
                // AcceptCustomsData never runs and goods.Preferences is not updated.
                PrepareCustomsFlatRate(customsPaymentsDoc, goods);
                return;
            }

            using (AcceptCustomsData tAcceptData = new AcceptCustomsData())
            {
                tAcceptData.AcceptMode = AcceptMode.amPrecalc;
                tAcceptData.CarPowerUnitCode = CustomsRuleTypes.HPUnitCode;
                tAcceptData.CalcImputation = Options.ExpertCalculateImputation;
                tAcceptData.CalcWarranties = Options.ExpertCalculateCalcWarranties;
                tAcceptData.CalcRecycling = goods.Owner.PersonalUseSign ? CalcRecyclingMode.irPersonal : Options.ExpertCalculateRecyclingDeposit ? CalcRecyclingMode.irCommercial : CalcRecyclingMode.irNone;
                tAcceptData.TaxedDoc = customsPaymentsDoc;
                tAcceptData.TaxedGood = customsPaymentsDoc.Goods[0];
                customsPaymentsDoc.Goods[0].SetPreferences(tAcceptData, true);
                if (!string.IsNullOrEmpty(goods.Preferences))
                    customsPaymentsDoc.Goods[0].SmartCopyPreferences(goods.Preferences);
                tAcceptData.AcceptData();
                customsPaymentsDoc.Goods[0].ExportDutySign = tAcceptData.ExportDutySign;
                customsPaymentsDoc.Goods[0].SetPreferences(tAcceptData, false);
                // This changes the caller's goods model, so the next calculation starts from these
                // preferences.
                goods.Preferences = customsPaymentsDoc.Goods[0].Preferences;
            }
        }
    }

    #region Документ
    /// <summary>
    /// Binds the core document to this app: the imputation setting comes from Options and currency
    /// rates come from the NSI reference data.
    /// </summary>
    public class GenericCustomsDocument: GenericCustomsDocumentCore
    {
        public override bool ExpertCalculateImputation => Options.ExpertCalculateImputation;

        public override CurrencyRate NsiCurrencyRate(string code, DateTime date)
        {
            return NsiContent.CurrencyRate(code, date);
        }
    }
    #endregion
}
