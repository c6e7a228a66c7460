/*
 * Abstract bases for reference records: Code is the SQLite primary key, _CodeView, _Text and
 * _Title are display hooks that subclasses override, and the dated variant adds required BeginDate
 * and EndDate columns.
 */
using ru.meldenix.customs.handbook.Utils;
using SQLite;
using System;

namespace ru.meldenix.customs.handbook.Models
{
  public abstract class CommonQualifierModel: BaseQualifierModel
  {
    [PrimaryKey]
    public string Code { get; set; }

    public string ShortName { get; set; }

    public virtual string _CodeView => Code;

    public virtual string _Text => ShortName;

    public virtual bool IsEmpty() => string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Code) && string.IsNullOrEmpty(ShortName);

    /// <summary>
    /// _Title falls back to ShortName alone when _CodeView is null or empty, so a subclass that
    /// returns string.Empty there drops the code prefix.
    /// </summary>
    public virtual string _Title => $"{((string.IsNullOrEmpty(_CodeView)) ? ShortName : _CodeView + " " + ShortName)}";

    public override string ToString() => $"{ShortName} {Code}";
  }

  public abstract class CommonQualifierDatedModel : CommonQualifierModel
  {
    [Column("BeginDate")]
    [NotNull]
    public DateTime BeginDate { get; set; }

    [Column("EndDate")]
    [NotNull]
    public DateTime EndDate { get; set; }
  }
}
