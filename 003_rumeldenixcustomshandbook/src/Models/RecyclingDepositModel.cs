/*
 * Recycling-deposit row holding codes, a name, a vehicle type, a base rate and two factors, a
 * document key and dates, and able to run its own reference query.
 */
using Java.Lang;
using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.CustomsTools;
using ru.meldenix.customs.handbook.Models;
using SQLite;
using System;
using System.Collections.Generic;
using Object = Java.Lang.Object;

namespace ru.meldenix.customs.handbook.Models;

public class RecyclingDepositModel : Object, IRecyclingDepositModel
{
  public int _id { get; set; }

  public string Codes { get; set; }

  public string Name { get; set; }

  public string Qualification { get; set; }

  public int VehicleType { get; set; }

  public double BaseRate { get; set; }

  public double Factor { get; set; }

  public double FactorUsed { get; set; }

  public int fk_CustomsDocuments { get; set; }

  public DateTime BeginDate { get; set; }

  public DateTime EndDate { get; set; }

  /// <summary>
  /// Runs the given SQL unchanged on ApplicationCommon.Globals.NsiData, maps columns to
  /// RecyclingDepositModel by name, and casts each row to the interface; the instance's own fields
  /// play no part.
  /// </summary>
  public List<IRecyclingDepositModel> NsiQuery(string SQL) => ApplicationCommon.Globals.NsiData.Query<RecyclingDepositModel>(SQL).ConvertAll(x => (IRecyclingDepositModel)x);
}
