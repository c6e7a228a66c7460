/*
 * Builds one HTML page for the single intellectual property entry held in the static
 * IntelPropsModel, and serves that entry's image. Select adds table rows to _tableBody through
 * AddTableRow and AddImageRow. It then puts the registration number and the rows into the
 * _intelPropsHtml template and keeps the result in HtmlString, so later calls only signal
 * FormInfoCallBack again. IntelPropsModel must be set before Select or GetImage runs, and every
 * instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class HtmlIntelPropsViewModel : HtmlInfoModelCommon
    {
        /// <summary>
        /// Page template: &amp;RegNum and &amp;Body are tokens replaced by plain string
        /// substitution in Select, so neither text may appear anywhere else in the markup.
        /// </summary>
        const string _intelPropsHtml = @"<html><head><style type=""text/css"">
            @font-face {
                font-family: Roboto;
                src: url(""file:///android_asset/fonts/Roboto-Light.ttf"") format('truetype');
                font-weight: normal;
                font-style: normal;
            }
            body {
                font-family: Roboto;
                font-size: medium;
                text-align: justify;
                background:  white;  
                .backcolor  {background-color: rgb(150,162,243);}
                margin-left: 5px; margin-top: 15px;
            }
            table {
                font-family: Roboto;
                font-size: medium;
                text-align: justify;
                border-collapse: collapse;
            }
            th {
                background: #ccc;
                text-align: left;
            }
            td, th {
                border: 1px solid #800;
                padding: 4px;
            }
        </style></head>
        <body>
            <table width=""95%"" cellspacing=""0"" border=""1"">
            <tr>
            <th width=""30%"">Рег.№</th>
            <td width=""70%"" align=""center""> <font size=""+1"">&RegNum</font></th>
            &Body
            </tr>
            </table>
            </body>
            </html>";

        /// <summary>
        /// Placeholder {1} closes or extends the td tag. AddTableRow passes '&gt;', which gives
        /// &lt;tr&gt;&lt;th&gt;Name&lt;/th&gt;&lt;td&gt;Value&lt;/td&gt;&lt;/tr&gt;, while
        /// AddImageRow passes an align attribute that ends in '&gt;'.
        /// </summary>
        const string _tableRow = "<tr><th>{0}</th><td{1}{2}</td></tr>";
        const string _rightNumber = "№ {0} от {1}";

        /// <summary>
        /// Collects row markup across the Add*Row calls; this class only ever appends to it.
        /// </summary>
        string _tableBody;

        // это делается с той целью, чтобы изменять только самим данные, вьюшка только отображает / но данных будет только одна запись,
        // однако, для будущего такая структура более расширяема
        public static Models.IntelPropertyModel IntelPropsModel { private get; set; }

        public override void CreateHistory()
        {
            // Starts with an empty history list.
            _history = new List<HistoryItemCommon>();
        }

        public override void Select(string key = null)
        {
            // The HTML is built on the first call only; later calls reuse HtmlString and just
            // signal that the page is ready.
            if (string.IsNullOrEmpty(HtmlString))
            {
                var intelProps = IntelPropsModel;

                // When an image is present its row comes first, with the note as a caption.
                if (intelProps.Image != null)
                {
                    AddImageRow(intelProps.Note);
                }

                if (!string.IsNullOrEmpty(intelProps.Name))
                {
                    AddTableRow("Наименование ОИС", intelProps.Name);
                }

                if (!string.IsNullOrEmpty(intelProps.IntelRightNumber))
                {
                    // Shows the right number followed by its date as _rightNumber lays them out,
                    // with the date formatted by CommonConstants.DateFormat.
                    AddTableRow("Документ об охраноспособности ОИС", string.Format(_rightNumber, intelProps.IntelRightNumber, intelProps.IntelRightDate.ToString(CommonConstants.DateFormat)));
                }

                // Rows added without a check appear even when the value is null or empty, leaving
                // an empty cell.
                AddTableRow("Сведения о правообладателе", intelProps.OwnerName);

                if(!string.IsNullOrEmpty(intelProps.Agents))
                {
                    AddTableRow("Доверенные лица правообладателя", intelProps.Agents);
                }

                AddTableRow("Наименование товаров", intelProps.ShortName);

                // Rejoins the comma-separated codes with a space after each comma, so "9,25"
                // becomes "9, 25"; a single code passes through unchanged.
                AddTableRow("Класс товаров по МКТУ / Код товаров по ТН ВЭД ЕАЭС", intelProps._CodeView.Split(',').Aggregate((prev,cur) => { return prev + ", " + cur; }));

                AddTableRow("Срок регистрации в ОИС", intelProps.EndDate.ToString(CommonConstants.DateFormat));

                AddTableRow("Номер и дата письма ФТС России в таможенные органы", intelProps.Letters);

                if(!string.IsNullOrEmpty(intelProps.Commentary))
                {
                    AddTableRow("Примечание", intelProps.Commentary);
                }

                HtmlString = _intelPropsHtml.Replace("&RegNum", intelProps.RegNumber).Replace("&Body", _tableBody);
            }

            // Called on every Select, whether the page was just built or taken from HtmlString.
            FormInfoCallBack.OnFormed();
        }

        private void AddTableRow(string head, string text)
        {
            _tableBody += string.Format(_tableRow, head, '>', text);
        }

        private void AddImageRow(string note)
        {
            // The img: source is answered by GetImage; a non-empty note follows on a new line in a
            // smaller font.
            _tableBody += string.Format(_tableRow, 
                        "Изображение, товарный знак", 
                        " align=\"center\">",
                        "<img src=img:image.gif align=top>" + (!string.IsNullOrEmpty(note)?"<br><font size=-2>" + note + "</font>":string.Empty));
        }

        public override byte[] GetImage(string hRefName)
        {
            // The requested name is ignored, so every image reference on this page resolves to the
            // model's one image.
            return IntelPropsModel.Image;
        }
    }
}
