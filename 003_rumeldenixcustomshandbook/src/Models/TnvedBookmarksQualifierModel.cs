/*
 * Bookmark for a goods-code position that shows its code in typographic form when the code is
 * numeric, uses that view as the title and the name as the body text.
 */
using System;

namespace ru.meldenix.customs.handbook.Models
{
    internal class TnvedBookmarksQualifierModel : CommonQualifierModel
    {
        public int OrderNumber { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string PositionIndex { get; set; }

        public override string _CodeView
        {
            get
            {
                // A Code that CommonUtil.IsNumber rejects is shown unchanged.
                if (ru.meldenix.customs.handbook.Utils.CommonUtil.IsNumber(Code))
                    return ru.meldenix.customs.handbook.CustomsTools.CustomsRuleLibrary.GoodsCodeTypographicView(Code, false);
                else
                    return Code;
            }
        }

        public override string _Text
        {
            get
            {
                return Name;
            }
        }

        public override string _Title
        {
            get
            {
                return _CodeView;
            }
        }

        public override string ToString()
        {
            // The timestamp includes hours and minutes, unlike the date-only formats of the other
            // models.
            return $"{Name} {Code} {CreateDate.ToString("dd.MM.yyyy HH:mm")}";
        }
    }
}
