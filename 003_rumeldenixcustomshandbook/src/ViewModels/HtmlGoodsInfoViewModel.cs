/*
 * Builds the HTML for a goods information screen from the shared GoodsTaxedInformer, and adds
 * sections to it on demand: payment history, trademarks from the intellectual property register,
 * and delivery or clearance places. Each Write method runs the database work in Task.Run, showing
 * progress through the owning activity. A continuation on the captured synchronization context
 * then writes the informer's HTML, copies it into this model through Apply and signals
 * FormInfoCallBack.OnFormed. Select and the Write methods share one CancellationTokenSource;
 * continuations dispose and clear it, and OnDestroy cancels and clears it so pending continuations
 * do nothing. GetImage serves the trademark images that the generated HTML refers to by index.
 */
using Android.Graphics;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class HtmlGoodsInfoViewModel : HtmlInfoModelCommon
    {
        /// <summary>
        /// Name prefix of the trademark images in the generated HTML; the number after it is the
        /// row's position in _intelPropsList, which GetImage relies on.
        /// </summary>
        private const string IntelPropImagePrefix = "intprop_";

        /// <summary>
        /// The current job's source, or null when no job is pending or after OnDestroy.
        /// </summary>
        public CancellationTokenSource TokenSource
        {
            get
            {
                return _tokenSource;
            }
        }
        /// <summary>
        /// Shared by Select and every Write method: each start replaces it, and the continuation
        /// that finishes disposes and clears whatever source is current at that moment. Its null
        /// state is what continuations test to decide whether to do anything.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Guards _tokenSource and _isForming where Select, the continuations and OnDestroy touch
        /// them.
        /// </summary>
        private readonly object _tokenLock = new object();
        /// <summary>
        /// True from the moment Select starts the informer's build until its continuation runs, so
        /// a second Select in that time returns at once instead of starting another build.
        /// </summary>
        private bool _isForming;
        public override void CreateHistory()
        {
            _history = new List<HistoryItemCommon>();
        }
        /// <summary>
        /// Применяет к модели HTML-строку с таможенной информацией о товаре
        /// </summary>
        public void Apply()
        {
            // Copies rather than builds: the informer must already hold the finished HTML, so
            // every caller runs this only after the informer's string is written.
            HtmlString = GoodsTaxedInformer.Instance.HtmlString;
        }
        public override void Select(string key = null)
        {
            // Quick check so a Select arriving while a build is running returns without doing
            // anything.
            lock(_tokenLock)
            {
                if (_isForming)
                    return;
            }
            // An empty informer string means nothing has been built yet; otherwise the existing
            // HTML is reused.
            if (string.IsNullOrEmpty(GoodsTaxedInformer.Instance.HtmlString))
            {
                Task formTask;
                // Checked again under the lock because another caller can start the build between
                // the first check and here; creating the source, starting the task and setting the
                // flag together keeps one build at a time.
                lock (_tokenLock)
                {
                    if (_isForming)
                        return;
                    _tokenSource = new CancellationTokenSource();
                    // The build runs on the thread pool with the same token, so OnDestroy's cancel
                    // can stop it before it starts and reaches FormHtmlTaxedInfo while it runs.
                    formTask = Task.Run(()=>GoodsTaxedInformer.Instance.FormHtmlTaxedInfo(_tokenSource.Token), _tokenSource.Token);
                    _isForming = true;
                }
                // Runs on the synchronization context current when Select was called, so Select
                // must be called from a thread that has one, such as the UI thread;
                // TaskScheduler.FromCurrentSynchronizationContext throws otherwise. Passing the
                // token means a cancel before the continuation starts skips it altogether.
                formTask.ContinueWith(t=>
                {
                    // A null source means OnDestroy has run, so the result is not applied to a
                    // screen that is going away.
                    if (_tokenSource != null)
                    {
                        // Only a completed build is applied; a cancelled or failed one just
                        // releases the source and clears the flag, so a later Select can try
                        // again.
                        if (!t.IsCanceled && !t.IsFaulted)
                        {
                            Apply();
                            FormInfoCallBack.OnFormed();
                        }
                        lock (_tokenLock)
                        {
                            _tokenSource?.Dispose();
                            _tokenSource = null;
                            _isForming = false;
                        }
                    }
                }, _tokenSource.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // The model may already hold the HTML from an earlier Select; only an empty copy
                // is refreshed, and the callback fires in both cases.
                if (string.IsNullOrEmpty(HtmlString))
                    Apply();
                FormInfoCallBack.OnFormed();
            }
        }
        /// <summary>
        /// Записывает информацию о платеже на дату истории
        /// </summary>
        /// <param name="historyCustomsDocument">Документ, по которому рассчитывается платеж</param>
        /// <param name="pt">Тип платежа</param>
        /// <param name="beginDate">Дата платежа</param>
        public void WriteHistoryPaymentInfo(GenericCustomsDocumentCore historyCustomsDocument, PaymentType pt, DateTime beginDate)
        {
            // Replaces the shared source; the continuation below is scheduled with this token, so
            // OnDestroy's cancel stops it if it has not started yet.
            _tokenSource = new CancellationTokenSource();
            CancellationToken token = _tokenSource.Token;
            // The data job itself is started without a token, so only the continuation below can
            // be cancelled. A failed data job raises no callback, but the progress indicator is
            // still hidden.
            GetHistoryPaymentAsync(historyCustomsDocument, pt, beginDate, CancellationToken.None)
            .ContinueWith(t =>
            {
                // Null here means OnDestroy cleared the source; the continuation then does
                // nothing, not even hiding progress.
                if (_tokenSource != null)
                {
                    if (!t.IsCanceled && !t.IsFaulted)
                    {
                        try
                        {
                            // Writes the payment for the chosen type into the informer's HTML
                            // after the background step has run AcceptHistoryData, then shows it;
                            // any exception here only hides the progress indicator and leaves the
                            // model's HTML as it was.
                            GoodsTaxedInformer.Instance.WriteHtmlHistoryPayment(historyCustomsDocument, pt, token);
                            Apply();
                            FormInfoCallBack.OnFormed();
                        }
                        catch
                        {
                            ((ActivityHtmlGoodsInfoCommon)Owner.Activity).HideProgress();
                        }
                    }
                    else
                        ((ActivityHtmlGoodsInfoCommon)Owner.Activity).HideProgress();
                    // Clears the source whether or not the write succeeded, so the next job starts
                    // with a fresh one.
                    lock (_tokenLock)
                    {
                        _tokenSource?.Dispose();
                        _tokenSource = null;
                    }
                }
            }, token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Runs the history calculation on the thread pool; progress is shown through RunOnUiThread
        /// because Android views may only be touched on the UI thread.
        /// </summary>
        private Task GetHistoryPaymentAsync(GenericCustomsDocumentCore historyCustomsDocument, PaymentType pt, DateTime beginDate, CancellationToken token)
        {
            return Task.Run(() =>
            {
                ((Android.App.Activity)Owner.Activity).RunOnUiThread(() =>
                {
                    ((ActivityHtmlGoodsInfoCommon)Owner.Activity).ShowProgress();
                });
                // AcceptCustomsData is used only inside this block and disposed when it ends.
                using (AcceptCustomsData aData = new AcceptCustomsData())
                {
                    aData.CarPowerUnitCode = CustomsRuleTypes.HPUnitCode;
                    aData.AcceptMode = AcceptMode.Finance;
                    aData.TaxedDoc = historyCustomsDocument;
                    // An empty beginDate falls back to CommonConstants.CustomsSupportFromDtoS
                    // converted with StoD, so a history date is always set.
                    aData.HistoryDate = CommonUtil.Empty(beginDate) ? CommonConstants.CustomsSupportFromDtoS.StoD() : beginDate;
                    // The document's Goods must be a List<CustomsGood> with at least one item;
                    // another type or an empty list throws, which faults the task and makes the
                    // continuation hide progress without a callback.
                    aData.TaxedGood = ((List<CustomsGood>)historyCustomsDocument.Goods)[0];
                    aData.AcceptHistoryData(pt);
                }
            }, token);
        }
        /// <summary>
        /// Trademark rows in display order, kept after WriteIntelPropInfo so GetImage can return
        /// the image for a given row index; null until the first list is built.
        /// </summary>
        private List<IntelPropertyModel> _intelPropsList;

        /// <summary>
        /// Adds a trademark section for goodsCode to the informer's HTML; a goodsCode of '*'
        /// selects the query that is not filtered by code.
        /// </summary>
        public void WriteIntelPropInfo(string goodsCode)
        {
            _tokenSource = new CancellationTokenSource();
            CancellationToken token = _tokenSource.Token;
            // The informer's HTML is captured before the query starts and the section is appended
            // to this copy, so anything written to the informer in the meantime is overwritten.
            string htmlString = GoodsTaxedInformer.Instance.HtmlString;
            GetIntelPropsQualifierGoodsListAsync(goodsCode, CancellationToken.None)
                .ContinueWith(t =>
                {
                    if (_tokenSource != null)
                    {
                        if (!t.IsCanceled && !t.IsFaulted)
                        {
                            try
                            {
                                // Sorts by the CommonUtil.RusUpperCase form of owner, letters and
                                // short name joined together, with a null owner counted as a
                                // space, so all rows of one owner sit together; for example owner
                                // Альфа, no letters and short name Обувь sort by the upper-cased
                                // form of АльфаОбувь.
                                _intelPropsList = t.Result.OrderBy(x => CommonUtil.RusUpperCase((x.OwnerName ?? " ") + (x.Letters ?? string.Empty) + (x.ShortName ?? string.Empty))).ToList();
                                string intelPropInfoHtmlString = string.Empty;
                                // True when the next row must open a new table, which happens at
                                // the start and after each owner's table is closed.
                                bool newTable = true;
                                for (int i = 0; i < _intelPropsList.Count; i++)
                                {
                                    if (newTable)
                                    {
                                        intelPropInfoHtmlString += $"<table border bordercolorlight=\"silver\" cellpadding=\"4px\">";
                                        // Only the first table carries the section title and
                                        // register caption; later owners' tables get just the
                                        // column headers.
                                        if (i == 0)
                                            intelPropInfoHtmlString += $"<caption align=top>{string.Format(CommonConstants.AddGoodsInfoTitleStyle, "Защита интеллектуальной собственности")}<b>Товарные знаки, внесенные в таможенный реестр объектов интеллектуальной собственности (ОИС)</b></caption>";
                                        intelPropInfoHtmlString += $"<tr align=\"center\" valign=\"middle\">";
                                        intelPropInfoHtmlString += $"<th width=\"20%\">Наименование товаров</th>";
                                        intelPropInfoHtmlString += $"<th width=\"30%\">Регистрационный № по реестру ОИС</th>";
                                        intelPropInfoHtmlString += $"<th width=\"20%\">Документ об охраноспособности ОИС</th>";
                                        intelPropInfoHtmlString += $"<th width=\"20%\">Письмо ФТС в таможенные органы</th></tr>";
                                        newTable = false;
                                    }
                                    var intelProp = _intelPropsList[i];
                                    // The goods name is printed only when it differs from the
                                    // previous row's, even across owners, and names over 320
                                    // characters are cut to 319 plus an ellipsis: a 400-character
                                    // name shows its first 319 characters followed by '...'.
                                    intelPropInfoHtmlString += $"<td align=\"center\" valign=\"middle\">{(i == 0 || intelProp.ShortName != _intelPropsList[i - 1].ShortName ? (intelProp.ShortName?.Length > 320 ? intelProp.ShortName.Substring(0, 319) + "..." : intelProp.ShortName) : string.Empty)}</td>";
                                    intelPropInfoHtmlString += $"<td align=\"center\" valign=\"top\">{intelProp.RegNumber}";
                                    if (intelProp.Image != null)
                                    {
                                        // The image is decoded only to read its size; the HTML
                                        // gets the bytes later through GetImage.
                                        var img = BitmapFactory.DecodeByteArray(intelProp.Image, 0, intelProp.Image.Length);
                                        int h = img.Height;
                                        int w = img.Width;
                                        // Images wider than 120 pixels are scaled down keeping the
                                        // aspect ratio: 300 by 150 gives part 0.4, so 120 by 60;
                                        // narrower images keep their own size.
                                        if (w > 120)
                                        {
                                            double part = 120.0 / w;
                                            w = (int)(w * part);
                                            h = (int)(h * part);
                                        }
                                        // The row index in the name lets GetImage find this image
                                        // in _intelPropsList, so the list must not be reordered
                                        // after the HTML is built.
                                        string imageName = $"{IntelPropImagePrefix}{i}.gif";
                                        intelPropInfoHtmlString += $"<br><br><img src=img:\"{imageName}\" align=\"center\" width=\"{w}\" height=\"{h}\">";
                                    }
                                    if (!string.IsNullOrEmpty(intelProp.Name))
                                        intelPropInfoHtmlString += $"<br><br><p align=\"center\"><b>{intelProp.Name}</p></b>";
                                    if (!string.IsNullOrEmpty(intelProp.Note))
                                        intelPropInfoHtmlString += $"<br><p align=\"center\">{intelProp.Note}</p>";
                                    if (!string.IsNullOrEmpty(intelProp.Commentary))
                                        intelPropInfoHtmlString += $"<br><br><p align=\"center\"><font size=-2>({intelProp.Commentary})</font></p>";
                                    intelPropInfoHtmlString += $"</td>";
                                    // Without a protection document number the cell holds a
                                    // non-breaking space so it is not empty.
                                    if (!string.IsNullOrEmpty(intelProp.IntelRightNumber))
                                        intelPropInfoHtmlString += $"<td align=\"center\" valign=\"top\">{intelProp.IntelRightNumber} от {intelProp.IntelRightDate.ToString(CommonConstants.DateFormat)}</td>";
                                    else
                                        intelPropInfoHtmlString += $"<td>{'\xA0'}</td>";
                                    if (!string.IsNullOrEmpty(intelProp.Letters))
                                    {
                                        // Same 320-character cut as the goods name.
                                        string let = intelProp.Letters.Length > 320 ? intelProp.Letters.Substring(0, 319) + "..." : intelProp.Letters;
                                        intelPropInfoHtmlString += $"<td align=\"center\" valign=\"top\">{let}</td>";
                                    }
                                    else
                                        intelPropInfoHtmlString += $"<td>{'\xA0'}</td>";
                                    intelPropInfoHtmlString += $"</tr>";
                                    // A table ends at the last row or when the next row has a
                                    // different owner; the owner line follows it and the next row
                                    // opens a new table.
                                    if(i == _intelPropsList.Count - 1 || intelProp.OwnerName != _intelPropsList[i+1].OwnerName)
                                    {
                                        intelPropInfoHtmlString += $"</table>";
                                        intelPropInfoHtmlString += $"<i>Правообладатель:</i>{intelProp.OwnerName}<br><br><br><br><br>";
                                        newTable = true;
                                    }
                                    // Checked once per row, so OnDestroy's cancel stops the build
                                    // with an OperationCanceledException, which the catch below
                                    // turns into hiding the progress indicator.
                                    token.ThrowIfCancellationRequested();
                                }
                                // With no rows the captured HTML just gets the closing tags.
                                GoodsTaxedInformer.Instance.HtmlString = htmlString + intelPropInfoHtmlString + "</body></html>";
                                Apply();
                                FormInfoCallBack.OnFormed();
                            }
                            catch 
                            {
                                ((ActivityHtmlGoodsInfoCommon)Owner.Activity).HideProgress();
                            }
                        }
                        lock (_tokenLock)
                        {
                            _tokenSource?.Dispose();
                            _tokenSource = null;
                        }
                    }
                }, token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Runs the register query on the thread pool for the date from Options.TnvedViewDate,
        /// showing progress first.
        /// </summary>
        private Task<List<IntelPropertyModel>> GetIntelPropsQualifierGoodsListAsync(string goodsCode, CancellationToken token)
        {
            return Task.Run<List<IntelPropertyModel>>(() =>
            {
                ((Android.App.Activity)Owner.Activity).RunOnUiThread(() =>
                {
                    ((ActivityHtmlGoodsInfoCommon)Owner.Activity).ShowProgress();
                });
                try
                {
                    string currDate = Options.TnvedViewDate.SQLiteDate();
                    // The code query takes the code twice and the date twice; the '*' query takes
                    // only the date twice.
                    if (goodsCode != "*")
                        return Globals.NsiData.Query<IntelPropertyModel>(IntelPropsContent.IntelPropsCodeSQL, goodsCode, goodsCode, currDate, currDate);
                    else
                        return Globals.NsiData.Query<IntelPropertyModel>(IntelPropsContent.IntelPropsCommonSQL, currDate, currDate);
                }
                catch 
                { 
                    // Any query failure yields an empty list, so the task still completes and the
                    // caller writes an empty section rather than failing.
                    return new List<IntelPropertyModel>(); 
                }

            }, token);
        }
        /// <summary>
        /// One output table, built from a run of consecutive input rows sharing an _id: its title,
        /// special conditions, basis document, customs offices and footnotes.
        /// </summary>
        private class DeliveryPlaceTable
        {
            public string Name { get; set; }
            public string Note { get; set; }
            public string Conditional { get; set; }
            public string DocName { get; set; }
            public int DocId { get; set; }
            public List<DeliveryPlace> DeliveryPlaces { get; } = new List<DeliveryPlace>();
            /// <summary>
            /// Footnotes keyed by order number as text, so each number is stored once per table;
            /// keys sort as strings, so 10 comes before 2.
            /// </summary>
            public SortedList<string, string> FootNotes { get; } = new SortedList<string, string>();
        }
        /// <summary>
        /// One customs office row in a table.
        /// </summary>
        private class DeliveryPlace
        {
            public string CustCode { get; set; }
            public string CustName { get; set; }
            public string CustExcept { get; set; }
            /// <summary>
            /// Order numbers of the footnotes that apply to this office, printed as *n) after its
            /// name.
            /// </summary>
            public List<int> FootPrefixs { get; set; } = new List<int>();
            public string Note { get; set; }
        }
        /// <summary>
        /// Записывает информацию о местах доставки, оформления товара
        /// </summary>
        /// <param name="deliveryPlaces">Данные о местах доставки, оформления товара</param>
        /// <param name="docDate">Дата действия документов/условий</param>
        /// <param name="isImport">Признак ввода товара для определения ввозится ли товар из страны или вывозится в страну </param>
        /// <param name="countryCode">Код страны; если не задан или неизвестен, в условиях указывается страна из данных места доставки</param>
        public void WriteDeliveryPlaces(List<DeliveryPlacesModel> deliveryPlaces, DateTime docDate, bool isImport, string countryCode)
        {
            // Replaces the shared source; the data step and the continuation are both given this
            // token, so a cancel before either starts skips it.
            _tokenSource = new CancellationTokenSource();
            CancellationToken token = _tokenSource.Token;
            // HTML captured at the call; the section is appended to this copy.
            string htmlString = GoodsTaxedInformer.Instance.HtmlString;
            List<DeliveryPlaceTable> dPlaces = new List<DeliveryPlaceTable>();
            Task.Run(() =>
            {
                ((Android.App.Activity)Owner.Activity).RunOnUiThread(() =>
                {
                    ((ActivityHtmlGoodsInfoCommon)Owner.Activity).ShowProgress();
                });
                try
                {
                    string date = docDate.SQLiteDate();
                    // Loads the customs offices active on docDate once, so most name lookups in
                    // CustomsName need no query of their own.
                    var customs = Globals.NsiData.Query<CustomsSimplifiedModel>(@"select _id,code,name,begindate,enddate from customs where begindate <= ? and (enddate is null or enddate >= ?)", date, date);
                    int index = 0;
                    // Each pass of the outer loop builds one table from a run of consecutive rows
                    // with the same _id, so the input must keep rows of one _id together or they
                    // produce separate tables.
                    while (index < deliveryPlaces.Count)
                    {
                        var deliveryPlace = deliveryPlaces[index];
                        // Title, note, conditions and basis document come from the first row of
                        // the run only.
                        DeliveryPlaceTable dPlace = new DeliveryPlaceTable() { Name = deliveryPlace.Name, Note = deliveryPlace.Note };
                        var currDate = deliveryPlace.BeginDate.SQLiteDate();
                        if (!string.IsNullOrEmpty(deliveryPlace.CustomsMode))
                            dPlace.Conditional = $"Таможенный режим - {NsiContent.CustomsModeNames(deliveryPlace.CustomsMode, docDate)}";
                        else
                            dPlace.Conditional = string.Empty;
                        // The country phrase is added only when no usable country code was passed
                        // in; for example with customs mode name M and import from X the
                        // conditions read 'Таможенный режим - M, товар ввозится из X'.
                        if ((string.IsNullOrEmpty(countryCode) || countryCode == CustomsRuleTypes.UnknowCountryCode) && !string.IsNullOrEmpty(deliveryPlace.CountryAlpha))
                            dPlace.Conditional += $"{(string.IsNullOrEmpty(dPlace.Conditional) ? "Т" : ", т")}овар {(isImport ? "ввозится из " : "вывозится в ")}{NsiContent.WorldCountryName(deliveryPlace.CountryAlpha, docDate)}";
                        if (!string.IsNullOrEmpty(deliveryPlace.OriginCountryAlpha))
                        {
                            // Without a trading country the origin phrase opens its own part with
                            // 'Товар', capitalised when nothing precedes it; with one it is joined
                            // by ', и'.
                            if (string.IsNullOrEmpty(deliveryPlace.CountryAlpha))
                                dPlace.Conditional += $"{(string.IsNullOrEmpty(dPlace.Conditional) ? "Т" : ", т")}овар";
                            else
                                dPlace.Conditional += ", и";
                            dPlace.Conditional += $" происходит из {NsiContent.WorldCountryName(deliveryPlace.OriginCountryAlpha, docDate)}";
                        }
                        if (!string.IsNullOrEmpty(deliveryPlace.GNote))
                            dPlace.Conditional += $"{(string.IsNullOrEmpty(dPlace.Conditional) ? "Если это " : ", и если это ")}{deliveryPlace.GNote}";
                        dPlace.DocId = deliveryPlace.DocID;
                        dPlace.DocName = deliveryPlace.DName;
                        if (!string.IsNullOrEmpty(dPlace.DocName) && !string.IsNullOrEmpty(deliveryPlace.DComment))
                            dPlace.DocName += " (" + deliveryPlace.DComment + ")";
                        // The _id that defines the current run.
                        int did = deliveryPlace._id;
                        // Handles every row of the run, starting with the one already loaded.
                        do
                        {
                            string cust = deliveryPlace.CCode;
                            // Rows with neither an office code nor a note add nothing to the table
                            // but still advance the loop.
                            if (!string.IsNullOrEmpty(cust) || !string.IsNullOrEmpty(deliveryPlace.CNote))
                            {
                                DeliveryPlace dp;
                                if (!string.IsNullOrEmpty(cust))
                                {
                                    // Codes are padded with zeros to eight characters before
                                    // lookup and merging, for example 10702 becomes 10702000.
                                    cust = cust.PadRight(8, '0');
                                    dp = dPlace.DeliveryPlaces.FirstOrDefault(x => x.CustCode == cust);
                                }
                                else
                                    dp = null;
                                // A row whose code is not yet in this table, or that has no code
                                // at all, gets a new office entry; rows without a code therefore
                                // never merge.
                                if (dp == null)
                                {
                                    dp = new DeliveryPlace() { CustCode = cust, CustName = CustomsName(customs, cust, docDate, deliveryPlace.BeginDate), CustExcept = string.Empty };
                                    dPlace.DeliveryPlaces.Add(dp);
                                }
                                if (!string.IsNullOrEmpty(deliveryPlace.CExceptCode))
                                {
                                    // The exclusion code is padded the same way and its office
                                    // name appended, comma-separated; a code with no name found
                                    // adds nothing. The cust variable is reused here to hold that
                                    // name.
                                    if (!string.IsNullOrEmpty(cust = CustomsName(customs, deliveryPlace.CExceptCode.PadRight(8, '0'), docDate, deliveryPlace.BeginDate)))
                                        dp.CustExcept += string.IsNullOrEmpty(dp.CustExcept) ? cust : ", " + cust;
                                }
                                // A positive order number marks a footnote: the marker goes on
                                // this office for each such row, the footnote text into the table
                                // only once per number.
                                if (deliveryPlace.OrderNumber > 0)
                                {
                                    dp.FootPrefixs.Add(deliveryPlace.OrderNumber);
                                    if (!dPlace.FootNotes.ContainsKey(deliveryPlace.OrderNumber.ToString()))
                                        dPlace.FootNotes.Add(deliveryPlace.OrderNumber.ToString(), $"*{deliveryPlace.OrderNumber}) {deliveryPlace.FootNote}");
                                }
                                // Notes merge as text joined by ', и ', skipping a note already
                                // contained in the merged text.
                                if (!string.IsNullOrEmpty(deliveryPlace.CNote))
                                {
                                    if (string.IsNullOrEmpty(dp.Note))
                                        dp.Note = deliveryPlace.CNote;
                                    else if (dp.Note.IndexOf(deliveryPlace.CNote, StringComparison.InvariantCulture) < 0)
                                        dp.Note += ", и " + deliveryPlace.CNote;
                                }
                            }
                            // Advancing here means the outer loop resumes at the first row of the
                            // next _id when this run ends.
                            if (++index < deliveryPlaces.Count)
                                deliveryPlace = deliveryPlaces[index];
                        } while (index < deliveryPlaces.Count && deliveryPlace._id == did);
                        // Added only after the whole run is handled, so a run that threw adds no
                        // table; tables finished before a failure are still rendered, because the
                        // catch lets the task complete.
                        dPlaces.Add(dPlace);
                    }
                }
                catch 
                {
                    ((Android.App.Activity)Owner.Activity).RunOnUiThread(() =>
                    {
                        ((ActivityHtmlGoodsInfoCommon)Owner.Activity).HideProgress();
                    });
                }
            }, token)
            .ContinueWith(t =>
            {
                // Null means OnDestroy ran, so nothing is rendered.
                if (_tokenSource != null)
                {
                    if (!t.IsCanceled && !t.IsFaulted)
                    {
                        try
                        {
                            string deliveryPlacesHtmlString = string.Empty;
                            foreach (var dp in dPlaces)
                            {
                                // The table caption shows the place name in bold and, when
                                // present, the condition note.
                                string dpNote = $"<b>{dp.Name}</b>" + (!string.IsNullOrEmpty(dp.Note) ? "<br><i>если это " + dp.Note + "</i>" : string.Empty);
                                // The section title goes only into the first table's caption,
                                // detected by the output still being empty.
                                deliveryPlacesHtmlString += $"<table border bordercolorlight=\"silver\" cellpadding=\"4px\"><caption align=top>" + (deliveryPlacesHtmlString == string.Empty ? string.Format(CommonConstants.AddGoodsInfoTitleStyle, "Места доставки, оформления товара") : string.Empty) + dpNote;
                                deliveryPlacesHtmlString += $"<tr align=\"center\" valign=\"middle\">";
                                deliveryPlacesHtmlString += $"<th width=\"50%\">Наименование таможенного органа</th>";
                                deliveryPlacesHtmlString += $"<th width=\"10%\">Код</th>";
                                deliveryPlacesHtmlString += $"<th width=\"40%\">Примечание</th></tr>";
                                foreach (var dpl in dp.DeliveryPlaces)
                                {
                                    string name = dpl.CustName;
                                    // Offices with neither a name nor a note are skipped, for
                                    // example a code found neither in the preloaded list nor by
                                    // the fallback query and carrying no note.
                                    if (!string.IsNullOrEmpty(name) || !string.IsNullOrEmpty(dpl.Note))
                                    {
                                        // Exclusions and footnote markers are added only to a real
                                        // name; a row with only a note shows a non-breaking space
                                        // as its name.
                                        if (!string.IsNullOrEmpty(name))
                                        {
                                            if (!string.IsNullOrEmpty(dpl.CustExcept))
                                                name += " (за исключением " + dpl.CustExcept + ")";
                                            foreach (var prefix in dpl.FootPrefixs)
                                                name += " *" + prefix.ToString() + ")";
                                        }
                                        else
                                            name = '\xA0'.ToString();
                                        deliveryPlacesHtmlString += $"<tr><td align=\"left\" valign=\"top\">{name}</td>";
                                        deliveryPlacesHtmlString += $"<td align=\"left\" valign=\"top\">{(string.IsNullOrEmpty(dpl.CustCode) ? '\xA0'.ToString() : dpl.CustCode)}</td>";
                                        deliveryPlacesHtmlString += $"<td align=\"left\" valign=\"top\">{(string.IsNullOrEmpty(dpl.Note) ? '\xA0'.ToString() : dpl.Note)}</td></tr>";
                                    }
                                }
                                deliveryPlacesHtmlString += $"</table><br>";
                                // Footnotes print after the table in key order.
                                foreach (var footNote in dp.FootNotes)
                                    deliveryPlacesHtmlString += footNote.Value + "<br>";
                                if (!string.IsNullOrEmpty(dp.Conditional))
                                    deliveryPlacesHtmlString += $"<br><b>Особые условия</b>: {dp.Conditional}";
                                // The basis link is written only for a positive document id, built
                                // by CommonUtil.FormLinkRef with the 'doc' kind.
                                if (dp.DocId > 0)
                                    deliveryPlacesHtmlString += $"<br><a href=\"{CommonUtil.FormLinkRef("doc", dp.DocId.ToString())}\">Основание: {dp.DocName}</a>";
                                deliveryPlacesHtmlString += $"<br><br>";
                            }
                            // As in the trademark section, the captured HTML gets this section and
                            // the closing tags before being shown.
                            GoodsTaxedInformer.Instance.HtmlString = htmlString + deliveryPlacesHtmlString + "</body></html>";
                            Apply();
                            FormInfoCallBack.OnFormed();
                        }
                        catch 
                        {
                            ((ActivityHtmlGoodsInfoCommon)Owner.Activity).HideProgress();
                        }
                    }
                    lock (_tokenLock)
                    {
                        _tokenSource?.Dispose();
                        _tokenSource = null;
                    }
                }
            }, token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Finds an office's name: first among the offices preloaded for docDate, where the record
        /// must begin on or before docDate and either have no end or end after it; failing that,
        /// the database is queried for the code active on altDate, the row's own begin date.
        /// Returns null when neither finds it.
        /// </summary>
        private string CustomsName(List<CustomsSimplifiedModel> customs, string custCode, DateTime docDate, DateTime altDate)
        {
            var cust = customs.FirstOrDefault(x => x.Code == custCode && x.BeginDate <= docDate && (CommonUtil.Empty(x.EndDate) || x.EndDate > docDate));
            if (cust == null)
            {
                string currDate = altDate.SQLiteDate();
                cust = Globals.NsiData.Query<CustomsSimplifiedModel>(@"select _id,code,name,begindate,enddate from customs where code = ? and begindate <= ? and (enddate is null or enddate >= ?)", custCode, currDate, currDate).FirstOrDefault();
            }
            return cust?.Name;
        }
        /// <summary>
        /// Освобождает ресурсы
        /// </summary>
        public void OnDestroy()
        {
            // Cancelling stops a running trademark build at its next row check and skips any
            // continuation not yet started; clearing the field makes a continuation that still
            // runs skip its work.
            lock (_tokenLock)
            {
                _tokenSource?.Cancel();
                _tokenSource = null;
            }
        }

        public override byte[] GetImage(string imageName)
        {
            // Names without the trademark prefix, compared ignoring case, are not served here.
            if (!imageName.StartsWith(IntelPropImagePrefix, StringComparison.OrdinalIgnoreCase))
                return null;
            // The text after the prefix, as taken by CommonUtil.Substring, is parsed as a row
            // index; null is returned when it does not parse, no list is built yet or the number
            // is not below the list's count.
            if (int.TryParse(CommonUtil.Substring(imageName, IntelPropImagePrefix.Length), out int index) && _intelPropsList != null && _intelPropsList.Count > index)
            {
                return _intelPropsList[index].Image;
            }
            return null;
        }
    }
}
