/*
 * Shows personal-goods calculation journal rows, building on AdapterCalcJournalCommon, which
 * handles the common fields. The adapter supplies its own row layout and a ViewHolder that adds a
 * goods description, a goods code and the code's panel. ShowData lets the base fill the shared
 * fields first, then casts the model to PersonalCalcJournalModel for the extra ones. The two
 * constructors pass either a nextAll flag or a selected position through to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ru.meldenix.customs.handbook.Common;
using static ru.meldenix.customs.handbook.Common.Options;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.Utils;
using Object = Java.Lang.Object;
using String = Java.Lang.String;

namespace ru.meldenix.customs.handbook.Adapters
{
	public class PersonalJournalAdapter : AdapterCalcJournalCommon
	{
		protected override int QualifierItemID
		{
			get { return Resource.Layout.personal_journal_item; }
		}

		/// <summary>
		/// It extends the base holder, so the base ShowData can fill the shared fields while this
		/// adapter fills the three added ones.
		/// </summary>
		protected class ViewHolder : AdapterCalcJournalCommon.ViewHolder
		{
			public TextView GoodsDescription;
			public TextView GoodsCode;
			public View CodePanel;
		}

		/// <summary>
		/// The base adapter calls this when it inflates QualifierItemID. It must return the derived
		/// ViewHolder, because ShowData casts to it.
		/// </summary>
		protected override AdapterCalcJournalCommon.ViewHolder CreateNewViewHolder(View convertView)
		{
			return new ViewHolder
			{
				PointIcon = convertView.FindViewById<TextView>(Resource.Id.calc_journal_point_icon),
				NextIcon = convertView.FindViewById<TextView>(Resource.Id.next_icon),
				Name = convertView.FindViewById<TextView>(Resource.Id.name),
				ContractDate = convertView.FindViewById<TextView>(Resource.Id.date),
				PaymentsAmount = convertView.FindViewById<TextView>(Resource.Id.payments_amount),
				GoodsDescription = convertView.FindViewById<TextView>(Resource.Id.personal_goods_description),
				GoodsCode = convertView.FindViewById<TextView>(Resource.Id.personal_goods_code),
				CodePanel = convertView.FindViewById(Resource.Id.personal_goods_code_panel)
			};
		}

		public PersonalJournalAdapter(Context context, List<BaseCalcJournalModel> qualifierDataList, bool nextAll) : base(context, qualifierDataList, nextAll)
		{
		}

		public PersonalJournalAdapter(Context context, List<BaseCalcJournalModel> qualifierDataList, int selPosition) : base(context, qualifierDataList, selPosition)
		{
		}

		protected override void ShowData(AdapterCalcJournalCommon.ViewHolder tag, BaseCalcJournalModel model)
		{
			// The base runs first, and only then are the personal-goods fields set on the same
			// holder.
			base.ShowData(tag, model);
			((ViewHolder) tag).GoodsDescription.Text = string.IsNullOrEmpty(((PersonalCalcJournalModel) model).GoodsDescription)
                            			 ? " -"
                            			 : ((PersonalCalcJournalModel) model).GoodsDescription;
            		// The code panel is shown only for a 10-character code, formatted by
            		// GoodsCodeTypographicView. In every other case the whole panel is hidden, so
            		// a recycled row cannot show an old code.
            		if (!string.IsNullOrEmpty(((PersonalCalcJournalModel) model).GoodsCode) && ((PersonalCalcJournalModel) model).GoodsCode.Length == 10)
            		{
            			((ViewHolder) tag).GoodsCode.Text = CustomsRuleLibrary.GoodsCodeTypographicView(((PersonalCalcJournalModel)model).GoodsCode, false);
            			((ViewHolder) tag).CodePanel.Visibility = ViewStates.Visible;
            		}
            		else
            		{
            			((ViewHolder) tag).CodePanel.Visibility = ViewStates.Gone;
            		}
		}

		public override int Count
		{
			// This is LINQ Count() over the journal list held by the base class.
			get { return _qualifierDataList.Count(); }
		}
	}
}
