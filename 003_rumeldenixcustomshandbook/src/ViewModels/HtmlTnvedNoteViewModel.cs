using System;
using System.Linq;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using System.Collections.Generic;

namespace ru.meldenix.customs.handbook.ViewModels
{
    public class HtmlTnvedNoteViewModel : HtmlInfoModelCommon
    {
        readonly List<TnvedNoteHeadModel> _tnvedNoteHead = new List<TnvedNoteHeadModel>();
		readonly List<TnvedNoteImagesModel> _tnvedNoteImages = new List<TnvedNoteImagesModel>();       
        
		public override void CreateHistory()
        {
            _history = new List<HistoryItem>().ConvertAll(x => (HistoryItemCommon)x).ToList();
        }

		protected override HistoryItemCommon CreateHistoryItem(string source)
		{
			var els = source.Split('\u0002');

			return new HistoryItem
			{ 
				Content = els[0],
				PercentScrollY = Double.Parse(els[1], System.Globalization.CultureInfo.InvariantCulture),
				HRefName = els[2]
			};
		}

		public override void Select(string key = null)
        {
            // A note already loaded is reused without checking its dates against the current view
            // date.
            var tnvedNoteItem = _tnvedNoteHead.FirstOrDefault(x => x.HRefName.Equals(key, StringComparison.OrdinalIgnoreCase));

			if (tnvedNoteItem == null)
			{
                string strSelectDate = CommonUtil.SQLiteDate(Options.TnvedViewDate);

				// Query failures fall into the empty catch. The note then stays null, so nothing
				// is rendered and OnFormed is not called.
				try
				{
					// A note qualifies only if it is valid on the view date; a missing begin or
					// end date counts as open-ended.
					var tnvedNoteTmp = Globals.NsiData.Query<TnvedNoteHeadModel>("select _id,hrefname,contents from TnvedNoteHead where hrefname= ? and (begindate is null or begindate <= ?) and (enddate is null or enddate >= ?)", key, strSelectDate, strSelectDate);

					if (tnvedNoteTmp.Any())
					{
						tnvedNoteItem = tnvedNoteTmp[0];

						_tnvedNoteHead.Add(tnvedNoteItem);

						// The note's images are kept next to it for GetImage.
						foreach (var tnvedNoteImagesModel in Globals.NsiData.Query<TnvedNoteImagesModel>("select _id,hrefname,image from TnvedNoteImages where fk_tnvednotehead=?", tnvedNoteItem._id))
						{
							_tnvedNoteImages.Add(tnvedNoteImagesModel);
						}
					}
				}
				catch  {  }
			}

			if (tnvedNoteItem != null)
			{
				// Rewrites only the exact uppercase forms, so <A HREF="x"> becomes <A
				// HREF=hlp:"x">; lowercase tags stay as they are.
				HtmlString = tnvedNoteItem.Contents.Replace("<A HREF=\"", "<A HREF=hlp:\"").Replace("<IMG SRC=\"", "<IMG SRC=img:\"");
				FormInfoCallBack.OnFormed();
			}
        }

        public override byte[] GetImage(string hRefName)
        {
            // Searches, without regard to case, the images of every note loaded so far, and
            // returns null when none matches.
            return _tnvedNoteImages.Where(x => x.HRefName.Equals(hRefName, StringComparison.OrdinalIgnoreCase)).Select(x => x.Image).FirstOrDefault();
        }

		public class HistoryItem:HistoryItemCommon
		{
			public String HRefName { get; set; }

			public override string ToString()
			{
				return String.Format("{0}{3}{1}{3}{2}", Content, PercentScrollY.ToString(System.Globalization.CultureInfo.InvariantCulture), HRefName, '\u0002');
			}
		}
    }
}
